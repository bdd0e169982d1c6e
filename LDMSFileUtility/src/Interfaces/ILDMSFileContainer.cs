/*
 * Contract for a container that exposes app settings, video wall documents and a workflow log, and
 * saves them to or loads them from a named file, with save returning an int code and load a bool.
 */
namespace LDMSFileUtility.Interfaces
{
    public interface ILDMSFileContainer
    {
        string FileFormat { get; set; }
        string FileName { get; set; }
        string AppName { get; set; }
        string AppVerId { get; set; }
        string FileVersion { get; set; }
        bool Modified { get; }

        AppSettings GetAppSettings { get; }
        void AddVideoWall(VideoWallModel videoWall);
        VideoWallModel CreateNewVideoWall(string conectionId);
        void DeleteAllDocuments();
        int GetVideoWallCount { get; }
        VideoWallModel GetVideowall(int vwIndex);

        WorkFlowLogModel GetWorkFlowLogModel();

        int SaveDocument(string name);
        bool LoadDocument(string name);
    }
}
