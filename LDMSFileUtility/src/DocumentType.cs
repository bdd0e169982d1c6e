namespace LDMSFileUtility
{
    /// <summary>
    /// Enumumeration for office document type
    /// </summary>
    public enum DocumentType
    {
        /// <summary>
        /// Enumerator for app settings
        /// </summary>
        AppSetting,

        /// <summary>
        /// Enumerator for camera settings
        /// </summary>
        CameraSetting,

        /// <summary>
        /// Enumerator for the camera image
        /// </summary>
        CameraImage,

        /// <summary>
        /// Enumerator for the video wall setting
        /// </summary>
        VideoWall, 

        /// <summary>
        /// Enumerator for the work flow log
        /// </summary>
        WorkFlowLog,

        /// <summary>
        /// Enumerator for the file unknown
        /// </summary>
        Unknown
    }
}
