/*
 * Drives the main window's decorative animations: two clouds that sway sideways, two line segments
 * that sweep across the door, and a background image that fades out, swaps to a failure picture
 * and fades back in. The constructor subscribes handlers to events on the shared
 * MainWindowViewModel instance, then builds every storyboard once in Animation, so the handlers
 * only begin or stop ready-made storyboards. The sway and line storyboards are begun as
 * controllable with their target element, which is what lets the stop handlers halt them later.
 * The background change chains two storyboards through the fade-out's Completed event.
 */
using DownloadTool.Util;
using DownloadTool.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace DownloadTool.View
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Holds both cloud sway animations; each child targets its own image, so Begin and Stop
        /// are called once per image with that image as the containing object.
        /// </summary>
        private Storyboard storyboard = new Storyboard();
        /// <summary>
        /// 门上出现两条划过的线段的动画
        /// </summary>
        private Storyboard storyboardShortLine = new Storyboard();
        /// <summary>
        /// Sweeps the longer door line; Animation gives it a delayed start so it runs out of step
        /// with the short line.
        /// </summary>
        private Storyboard storyboardLongLine = new Storyboard();
        /// <summary>
        /// 图片变化动画
        /// </summary>
        private Storyboard storyboardBJOut = new Storyboard();

        /// <summary>
        /// Fades the background back to full opacity; it is begun only from the fade-out's
        /// Completed handler.
        /// </summary>
        private Storyboard storyboardBJIn = new Storyboard();


        /// <summary>
        /// Subscribes to the shared view model instance, so code elsewhere that raises these events
        /// drives this window's animations without holding a reference to the window.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            MainWindowViewModel viewModel = MainWindowViewModel.Instance;
            viewModel.StartAllAnimation += startAll;
            viewModel.StopAllAllAnimation += stopAll;
            viewModel.StopCloudAllAnimation += stopCloud;
            viewModel.StopLineAllAnimation += stopLine;
            viewModel.StartBJChangeAnimation += startBJchange;
            this.DataContext = viewModel;
            bj_Image.Source = ResourceManager.GetImageSourceValue("IMG_itunes_bj");


            // Must run after InitializeComponent, because the animations target the named elements
            // it creates; called earlier, those fields would still be null.
            Animation();
        }

        /// <summary>
        /// Only starts the fade-out; the picture swap and fade-in follow from
        /// StoryboardBJOut_Completed about 400 ms later.
        /// </summary>
        private void startBJchange()
        {
            storyboardBJOut.Begin(bj_Image);
        }

        /// <summary>
        /// Hides both lines and halts their sweep; Stop works because startAll begins these
        /// storyboards as controllable with the same line elements.
        /// </summary>
        private void stopLine()
        {
            shortLine.Visibility = Visibility.Collapsed;
            longLine.Visibility = Visibility.Collapsed;
            storyboardLongLine.Stop(longLine);
            storyboardShortLine.Stop(shortLine);
        }

        /// <summary>
        /// Dims both clouds to 0.1 and halts the sway; stopping removes the animated offset, so
        /// each cloud returns to its unanimated position.
        /// </summary>
        private void stopCloud()
        {
            imageRtt.Opacity = 0.1;
            imageLtt.Opacity = 0.1;
            storyboard.Stop(imageRtt);
            storyboard.Stop(imageLtt);
        }

        /// <summary>
        /// Halts the cloud and line animations but, unlike stopCloud and stopLine, leaves
        /// visibility and opacity as they are.
        /// </summary>
        private void stopAll()
        {
            storyboard.Stop(imageRtt);
            storyboard.Stop(imageLtt);
            storyboardShortLine.Stop(shortLine);
            storyboardLongLine.Stop(longLine);
        }

        /// <summary>
        /// Restores the normal scene and restarts every sway and sweep; calling it while they run
        /// restarts them from their first frame.
        /// </summary>
        private void startAll()
        {
            // The second argument makes the storyboard controllable; without it the later Stop
            // calls with the same element would have no effect.
            storyboard.Begin(imageRtt, true);
            storyboard.Begin(imageLtt, true);
            shortLine.Visibility = Visibility.Visible;
            longLine.Visibility = Visibility.Visible;
            // Resets the background in case StoryboardBJOut_Completed has swapped in the failure
            // picture.
            bj_Image.Source = ResourceManager.GetImageSourceValue("IMG_itunes_bj");
            // Undoes the 0.1 dimming that stopCloud applies; the sway animates only the transform,
            // so these local opacity values take effect directly.
            imageRtt.Opacity = 1;
            imageLtt.Opacity = 1;
            storyboardShortLine.Begin(shortLine, true);
            storyboardLongLine.Begin(longLine, true);
        }

        private void Animation()
        {
            // Right cloud moves along X through 0, 12, -8 and back to 0 at seconds 0, 2, 4 and 5,
            // linearly between key frames; ending on the start value makes each repeat seamless.
            // At 3 s the offset is halfway from 12 to -8, so 2.
            DoubleAnimationUsingKeyFrames rActiveMoveDoubleKeyFrames = new DoubleAnimationUsingKeyFrames();
            rActiveMoveDoubleKeyFrames.Duration = new Duration(TimeSpan.FromSeconds(5));
            LinearDoubleKeyFrame r1 = new LinearDoubleKeyFrame();
            LinearDoubleKeyFrame r2 = new LinearDoubleKeyFrame();
            LinearDoubleKeyFrame r3 = new LinearDoubleKeyFrame();
            LinearDoubleKeyFrame r4 = new LinearDoubleKeyFrame();
            r1.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0));
            r1.Value = 0;
            r2.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2));
            r2.Value = 12;
            r3.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(4));
            r3.Value = -8;
            r4.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(5));
            r4.Value = 0;
            rActiveMoveDoubleKeyFrames.AutoReverse = false;
            rActiveMoveDoubleKeyFrames.RepeatBehavior = RepeatBehavior.Forever;
            rActiveMoveDoubleKeyFrames.KeyFrames.Add(r1);
            rActiveMoveDoubleKeyFrames.KeyFrames.Add(r2);
            rActiveMoveDoubleKeyFrames.KeyFrames.Add(r3);
            rActiveMoveDoubleKeyFrames.KeyFrames.Add(r4);
            //对沿X轴方向，右边晃动的小云朵动画
            Storyboard.SetTarget(rActiveMoveDoubleKeyFrames, imageRtt);
            // This path resolves only if the image's RenderTransform exposes an X property, such
            // as a TranslateTransform.
            Storyboard.SetTargetProperty(rActiveMoveDoubleKeyFrames, new PropertyPath("RenderTransform.X"));

            // Left cloud uses a 7 s cycle through 0, 10, -2 and 0, so the two clouds drift out of
            // step instead of swaying together.
            DoubleAnimationUsingKeyFrames lActiveMoveDoubleKeyFrames = new DoubleAnimationUsingKeyFrames();
            lActiveMoveDoubleKeyFrames.Duration = new Duration(TimeSpan.FromSeconds(7));
            LinearDoubleKeyFrame l1 = new LinearDoubleKeyFrame();
            LinearDoubleKeyFrame l2 = new LinearDoubleKeyFrame();
            LinearDoubleKeyFrame l3 = new LinearDoubleKeyFrame();
            LinearDoubleKeyFrame l4 = new LinearDoubleKeyFrame();
            l1.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0));
            l1.Value = 0;
            l2.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(3));
            l2.Value = 10;
            l3.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(6));
            l3.Value = -2;
            l4.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(7));
            l4.Value = 0;
            lActiveMoveDoubleKeyFrames.AutoReverse = false;
            lActiveMoveDoubleKeyFrames.RepeatBehavior = RepeatBehavior.Forever;
            lActiveMoveDoubleKeyFrames.KeyFrames.Add(l1);
            lActiveMoveDoubleKeyFrames.KeyFrames.Add(l2);
            lActiveMoveDoubleKeyFrames.KeyFrames.Add(l3);
            lActiveMoveDoubleKeyFrames.KeyFrames.Add(l4);
            //对沿X轴方向，左边晃动的小云朵动画
            Storyboard.SetTarget(lActiveMoveDoubleKeyFrames, imageLtt);
            Storyboard.SetTargetProperty(lActiveMoveDoubleKeyFrames, new PropertyPath("RenderTransform.X"));
            storyboard.Children.Add(rActiveMoveDoubleKeyFrames);
            storyboard.Children.Add(lActiveMoveDoubleKeyFrames);
            storyboard.AutoReverse = false;
            // Each child already repeats on its own period, 5 s and 7 s, and the storyboard
            // repeats as well, so the sway runs until stopped.
            storyboard.RepeatBehavior = RepeatBehavior.Forever;


            #region 门上线段移动动画
            // X2 of the long line runs from 0 to 20 in the first 2 s and then holds 20 for the
            // rest of the cycle.
            DoubleAnimationUsingKeyFrames longLineStartXDoubleKeyFrames = new DoubleAnimationUsingKeyFrames();
            longLineStartXDoubleKeyFrames.Duration = new Duration(TimeSpan.FromSeconds(2));
            LinearDoubleKeyFrame longLineStartX1 = new LinearDoubleKeyFrame();
            LinearDoubleKeyFrame longLineStartX2 = new LinearDoubleKeyFrame();
            longLineStartX1.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0));
            longLineStartX1.Value = 0;
            longLineStartX2.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2));
            longLineStartX2.Value = 20;
            longLineStartXDoubleKeyFrames.KeyFrames.Add(longLineStartX1);
            longLineStartXDoubleKeyFrames.KeyFrames.Add(longLineStartX2);
            Storyboard.SetTarget(longLineStartXDoubleKeyFrames, longLine);
            Storyboard.SetTargetProperty(longLineStartXDoubleKeyFrames, new PropertyPath("X2"));

            // X1 reaches 0 at 2 s and then follows X2 to 20 by 5 s, so the segment first grows and
            // then shrinks from its start. At 3.5 s X1 is 1.5/3 × 20 = 10 while X2 holds 20,
            // giving a segment from 10 to 20.
            DoubleAnimationUsingKeyFrames longLineEndXDoubleKeyFrames = new DoubleAnimationUsingKeyFrames();
            longLineEndXDoubleKeyFrames.Duration = new Duration(TimeSpan.FromSeconds(5));
            LinearDoubleKeyFrame longLineEndX1 = new LinearDoubleKeyFrame();
            LinearDoubleKeyFrame longLineEndX2 = new LinearDoubleKeyFrame();
            longLineEndX1.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2));
            longLineEndX1.Value = 0;
            longLineEndX2.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(5));
            longLineEndX2.Value = 20;
            longLineEndXDoubleKeyFrames.KeyFrames.Add(longLineEndX1);
            longLineEndXDoubleKeyFrames.KeyFrames.Add(longLineEndX2);
            Storyboard.SetTarget(longLineEndXDoubleKeyFrames, longLine);
            Storyboard.SetTargetProperty(longLineEndXDoubleKeyFrames, new PropertyPath("X1"));

            // The 5 s duration matches the last X1 key frame, so each repeat restarts once the
            // segment has closed at 20.
            storyboardLongLine.Duration = new Duration(TimeSpan.FromSeconds(5));
            storyboardLongLine.AutoReverse = false;
            storyboardLongLine.RepeatBehavior = RepeatBehavior.Forever;
            storyboardLongLine.Children.Add(longLineEndXDoubleKeyFrames);
            storyboardLongLine.Children.Add(longLineStartXDoubleKeyFrames);
            // Delays the long line by 1333 ms after Begin, offsetting its sweep from the short
            // line's.
            storyboardLongLine.BeginTime = TimeSpan.FromMilliseconds(1333);



            // Short line repeats the long line's pattern at half the distance: X2 goes from 0 to
            // 10 in 2 s and holds.
            DoubleAnimationUsingKeyFrames shortLineStartXDoubleKeyFrames = new DoubleAnimationUsingKeyFrames();
            shortLineStartXDoubleKeyFrames.Duration = new Duration(TimeSpan.FromSeconds(2));
            LinearDoubleKeyFrame shortLineStartX1 = new LinearDoubleKeyFrame();
            LinearDoubleKeyFrame shortLineStartX2 = new LinearDoubleKeyFrame();
            shortLineStartX1.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0));
            shortLineStartX1.Value = 0;
            shortLineStartX2.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2));
            shortLineStartX2.Value = 10;
            shortLineStartXDoubleKeyFrames.KeyFrames.Add(shortLineStartX1);
            shortLineStartXDoubleKeyFrames.KeyFrames.Add(shortLineStartX2);
            Storyboard.SetTarget(shortLineStartXDoubleKeyFrames, shortLine);
            Storyboard.SetTargetProperty(shortLineStartXDoubleKeyFrames, new PropertyPath("X2"));

            // X1 reaches 0 at 2 s and then runs to 10 by 4 s, closing the segment at the point X2
            // reached.
            DoubleAnimationUsingKeyFrames shortLineEndXDoubleKeyFrames = new DoubleAnimationUsingKeyFrames();
            shortLineEndXDoubleKeyFrames.Duration = new Duration(TimeSpan.FromSeconds(4));
            LinearDoubleKeyFrame shortLineEndX1 = new LinearDoubleKeyFrame();
            LinearDoubleKeyFrame shortLineEndX2 = new LinearDoubleKeyFrame();
            shortLineEndX1.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2));
            shortLineEndX1.Value = 0;
            shortLineEndX2.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(4));
            shortLineEndX2.Value = 10;
            shortLineEndXDoubleKeyFrames.KeyFrames.Add(shortLineEndX1);
            shortLineEndXDoubleKeyFrames.KeyFrames.Add(shortLineEndX2);
            Storyboard.SetTarget(shortLineEndXDoubleKeyFrames, shortLine);
            Storyboard.SetTargetProperty(shortLineEndXDoubleKeyFrames, new PropertyPath("X1"));

            // The 4 s duration equals the close of X1, and unlike the long line this storyboard
            // has no begin delay.
            storyboardShortLine.Duration = new Duration(TimeSpan.FromSeconds(4));
            storyboardShortLine.AutoReverse = false;
            storyboardShortLine.RepeatBehavior = RepeatBehavior.Forever;
            storyboardShortLine.Children.Add(shortLineEndXDoubleKeyFrames);
            storyboardShortLine.Children.Add(shortLineStartXDoubleKeyFrames);
            #endregion

            #region 图片的开删除动画
            // Fades the background to 0.1 opacity over 400 ms, with an easing that moves fast at
            // first and slows at the end.
            DoubleAnimation bjRemove = new DoubleAnimation();
            bjRemove.To = 0.1;
            bjRemove.Duration = new Duration(TimeSpan.FromMilliseconds(400));
            bjRemove.EasingFunction = new CircleEase { EasingMode = EasingMode.EaseOut };
            Storyboard.SetTarget(bjRemove, bj_Image);
            Storyboard.SetTargetProperty(bjRemove, new PropertyPath("Opacity"));
            storyboardBJOut.Children.Add(bjRemove);
            storyboardBJOut.AutoReverse = false;
            // HoldEnd keeps the opacity at 0.1 after the fade ends, so the picture swap in the
            // Completed handler happens while the image is faded.
            storyboardBJOut.FillBehavior = FillBehavior.HoldEnd;
            // Chains the picture swap and the fade-in onto the end of this fade.
            storyboardBJOut.Completed += StoryboardBJOut_Completed;
            storyboardBJOut.Duration = new Duration(TimeSpan.FromMilliseconds(400));


            // No From value is set, so the fade-in starts from the 0.1 opacity the fade-out is
            // holding and rises to 1, easing in slowly at first.
            DoubleAnimation bjShow = new DoubleAnimation();
            bjShow.To = 1;
            bjShow.Duration = new Duration(TimeSpan.FromMilliseconds(400));
            bjShow.EasingFunction = new CircleEase { EasingMode = EasingMode.EaseIn };
            Storyboard.SetTarget(bjShow, bj_Image);
            Storyboard.SetTargetProperty(bjShow, new PropertyPath("Opacity"));
            storyboardBJIn.Children.Add(bjShow);
            storyboardBJIn.AutoReverse = false;
            storyboardBJIn.FillBehavior = System.Windows.Media.Animation.FillBehavior.HoldEnd;
            storyboardBJOut.Duration = new Duration(TimeSpan.FromMilliseconds(400));
            #endregion

        }
        /// <summary>
        /// Swaps in the failure picture while the image is dim, then fades it back in, so the
        /// change of picture is hidden behind the fade.
        /// </summary>
        private void StoryboardBJOut_Completed(object sender, EventArgs e)
        {
            bj_Image.Source = ResourceManager.GetImageSourceValue("IMG_itunes_bj_failed");
            storyboardBJIn.Begin(bj_Image);
        }
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left mouse button is down, so this check guards the
            // window drag.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
    }
}
