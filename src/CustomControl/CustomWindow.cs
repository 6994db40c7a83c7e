/*
 * Subclasses Window to add title-bar content slots, a system-button margin and button style
 * properties, and to handle the standard close, maximize, minimize and restore commands for this
 * window. The constructor sets the default style key and registers the command bindings, so any
 * element raising these SystemCommands acts on this window. ResizeMode decides whether maximize,
 * restore and minimize are enabled. Closing raises OnClickClose first and then closes the window.
 * After the template is applied, a one-shot ContentRendered handler re-measures the window once
 * its content has rendered when SizeToContent is in use.
 */
using System;
using System.Windows;
using System.Windows.Input;
namespace Uninstall.CustomControl
{
    /// <summary>
    /// Custom Window
    /// </summary>
    public class CustomWindow : Window
    {

        public static readonly DependencyProperty TopLeftContentProperty = DependencyProperty.Register(nameof(TopLeftContent), typeof(object), typeof(Window), new PropertyMetadata(null));
        public object TopLeftContent
        {
            get { return GetValue(TopLeftContentProperty); }
            set { SetValue(TopLeftContentProperty, value); }
        }

        public static readonly DependencyProperty TopRightContentProperty = DependencyProperty.Register(nameof(TopRightContent), typeof(object), typeof(Window), new PropertyMetadata(null));
        public object TopRightContent
        {
            get { return GetValue(TopRightContentProperty); }
            set { SetValue(TopRightContentProperty, value); }
        }

        public static readonly DependencyProperty TopSystemButtonMarginProperty = DependencyProperty.Register(nameof(TopSystemButtonMargin), typeof(Thickness), typeof(Window), new PropertyMetadata(new Thickness(0)));
        public Thickness TopSystemButtonMargin
        {
            get { return (Thickness)GetValue(TopSystemButtonMarginProperty); }
            set { SetValue(TopSystemButtonMarginProperty, value); }
        }

        public static readonly DependencyProperty MinimizeButtonStyleProperty = DependencyProperty.Register(nameof(MinimizeButtonStyle), typeof(Style), typeof(Window), new PropertyMetadata(null));
        public Style MinimizeButtonStyle
        {
            get { return (Style)GetValue(MinimizeButtonStyleProperty); }
            set { SetValue(MinimizeButtonStyleProperty, value); }
        }

        public static readonly DependencyProperty MaximizeButtonStyleProperty = DependencyProperty.Register(nameof(MaximizeButtonStyle), typeof(Style), typeof(Window), new PropertyMetadata(null));
        public Style MaximizeButtonStyle
        {
            get { return (Style)GetValue(MaximizeButtonStyleProperty); }
            set { SetValue(MaximizeButtonStyleProperty, value); }
        }

        public static readonly DependencyProperty RestoreButtoStyleProperty = DependencyProperty.Register(nameof(RestoreButtoStyle), typeof(Style), typeof(Window), new PropertyMetadata(null));
        public Style RestoreButtoStyle
        {
            get { return (Style)GetValue(RestoreButtoStyleProperty); }
            set { SetValue(RestoreButtoStyleProperty, value); }
        }

        public static readonly DependencyProperty CloseButtonStyleProperty = DependencyProperty.Register(nameof(CloseButtonStyle), typeof(Style), typeof(Window), new PropertyMetadata(null));
        public Style CloseButtonStyle
        {
            get { return (Style)GetValue(CloseButtonStyleProperty); }
            set { SetValue(CloseButtonStyleProperty, value); }
        }


        /// <summary>
        /// 当点击关闭按钮时触发
        /// </summary>
        public event Action<object> OnClickClose;


        public CustomWindow()
        {
            // WPF looks up this control's default style and template by the CustomWindow type key
            // instead of Window's, so the window's look comes from a style keyed to this type.
            DefaultStyleKey = typeof(CustomWindow);
            // Bindings are added in the constructor so the commands are handled as soon as the
            // window exists, before any template is applied.
            this.RegistrySystemCommand();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The handler removes itself after its first run, so it fires once per template
            // application; if the template is applied again, it subscribes again.
            this.ContentRendered += CustomWindow_ContentRendered;
        }

        /// <summary>
        /// 解决 SizeToContent 错误问题
        /// 使用 SizeToContent 会导致 在布局没有完成代码设置了 SizeToContent 将会发生错误
        /// 错误提示是
        /// MeasureOverrideImpl is false
        /// 具体请看 https://github.com/dotnet/wpf/issues/1417
        /// 
        /// 在内容加载完成之后才设置显示窗口大小
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CustomWindow_ContentRendered(object sender, EventArgs e)
        {
            // Only windows that size to their content need the extra measure pass; Manual sizing
            // keeps its set width and height.
            if (this.SizeToContent != SizeToContent.Manual)
            {
                // Requests a fresh measure now that rendering has completed, so the
                // content-derived size is computed after layout instead of during an incomplete
                // one.
                this.InvalidateMeasure();
            }

            this.ContentRendered -= CustomWindow_ContentRendered;
        }

        private void RegistrySystemCommand()
        {
            // Close has no can-execute handler, so WPF treats it as executable whatever the
            // ResizeMode.
            this.CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, OnCloseWindow));
            this.CommandBindings.Add(new CommandBinding(SystemCommands.MaximizeWindowCommand, OnMaximizeWindow, OnCanResizeWindow));
            this.CommandBindings.Add(new CommandBinding(SystemCommands.MinimizeWindowCommand, OnMinmizeWindow, OnCanMinimizeWindow));
            this.CommandBindings.Add(new CommandBinding(SystemCommands.RestoreWindowCommand, OnRestoreWindow, OnCanResizeWindow));
        }

        private void OnCloseWindow(object sender, ExecutedRoutedEventArgs e)
        {
            // Subscribers are notified while the window is still open, with the window itself as
            // the argument; an exception thrown by a handler would stop the close below.
            this.OnClickClose?.Invoke(this);

            SystemCommands.CloseWindow(this);
        }

        private void OnMaximizeWindow(object sender, ExecutedRoutedEventArgs e)
        {
            SystemCommands.MaximizeWindow(this);
        }

        private void OnMinmizeWindow(object sender, ExecutedRoutedEventArgs e)
        {
            SystemCommands.MinimizeWindow(this);
        }

        private void OnRestoreWindow(object sender, ExecutedRoutedEventArgs e)
        {
            SystemCommands.RestoreWindow(this);
        }

        private void OnCanResizeWindow(object sender, CanExecuteRoutedEventArgs e)
        {
            // Maximize and restore are enabled only for the two resizable modes; for example,
            // ResizeMode.CanMinimize or NoResize yields false.
            e.CanExecute = (ResizeMode == ResizeMode.CanResize || ResizeMode == ResizeMode.CanResizeWithGrip);
        }

        private void OnCanMinimizeWindow(object sender, CanExecuteRoutedEventArgs e)
        {
            // Minimize is enabled in every mode except NoResize, so CanMinimize allows minimizing
            // while OnCanResizeWindow still disables maximize.
            e.CanExecute = ResizeMode != ResizeMode.NoResize;
        }
    }
}
