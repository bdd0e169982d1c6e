/*
 * Declares four attached properties that hold the ImageSource for each visual state of a popup
 * image button: normal, mouse over, pressed and dimmed. Any DependencyObject can carry them, and
 * with no metadata registered each one defaults to null. The static Get and Set pairs follow the
 * attached-property naming pattern, which lets XAML set them as
 * PopupImageButtonImages.NormalBackgroundImage and the like. The class only stores the values and
 * never switches between the images itself.
 */
using System.Windows;
using System.Windows.Media;

namespace LEDDisplayManagement.Helpers
{
    /// <summary>
    /// Class with images of the states of PopupBaseImageButton.
    /// </summary>
    public static class PopupImageButtonImages
    {
        #region NormalBackgroundImage

        /// <summary>
        /// Image for the resting state; it stays null until set on the element.
        /// </summary>
        public static readonly DependencyProperty NormalBackgroundImageProperty =
            DependencyProperty.RegisterAttached("NormalBackgroundImage", typeof(ImageSource), typeof(PopupImageButtonImages));

        public static ImageSource GetNormalBackgroundImage(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(NormalBackgroundImageProperty);
        }

        /// <summary>
        /// XAML calls this when the attribute is set on an element, so the method name must match
        /// the registered property name plus the Set prefix.
        /// </summary>
        public static void SetNormalBackgroundImage(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(NormalBackgroundImageProperty, value);
        }

        #endregion

        #region MouseOverBackgroundImage

        /// <summary>
        /// Image for the state when the pointer is over the button; it stays null until set.
        /// </summary>
        public static readonly DependencyProperty MouseOverBackgroundImageProperty =
            DependencyProperty.RegisterAttached("MouseOverBackgroundImage", typeof(ImageSource), typeof(PopupImageButtonImages));

        public static ImageSource GetMouseOverBackgroundImage(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(MouseOverBackgroundImageProperty);
        }

        public static void SetMouseOverBackgroundImage(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(MouseOverBackgroundImageProperty, value);
        }

        #endregion

        #region PressedBackgroundImage

        /// <summary>
        /// Image for the state while the button is pressed; it stays null until set.
        /// </summary>
        public static readonly DependencyProperty PressedBackgroundImageProperty =
            DependencyProperty.RegisterAttached("PressedBackgroundImage", typeof(ImageSource), typeof(PopupImageButtonImages));

        public static ImageSource GetPressedBackgroundImage(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(PressedBackgroundImageProperty);
        }

        public static void SetPressedBackgroundImage(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(PressedBackgroundImageProperty, value);
        }

        #endregion

        #region DimmedBackgroundImage

        /// <summary>
        /// Image for the dimmed state; it stays null until set.
        /// </summary>
        public static readonly DependencyProperty DimmedBackgroundImageProperty =
            DependencyProperty.RegisterAttached("DimmedBackgroundImage", typeof(ImageSource), typeof(PopupImageButtonImages));

        /// <summary>
        /// Casts the stored value to ImageSource; an unset property returns null.
        /// </summary>
        public static ImageSource GetDimmedBackgroundImage(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(DimmedBackgroundImageProperty);
        }

        public static void SetDimmedBackgroundImage(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(DimmedBackgroundImageProperty, value);
        }

        #endregion
    }
}
