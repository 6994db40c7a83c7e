namespace Uninstall.Utilites.Tracing.Enum
{
    /// <summary>
    /// Member names are the usage-tracking event names; renaming one changes what is reported. None
    /// is the default, so an unset action reports as None.
    /// </summary>
    public enum EventAction
    {
        // 无类型的事件，也可能是你没有指定EventAction的事件
        None,

        // 启动Uninstall
        US_Launch_App,

        // 点击卸载按钮
        US_Uninstall_Button,

        // 开始卸载
        US_Start_Uninstall,

        // 完成卸载
        US_Uninstall_Finished,

        // 点击保留按钮
        US_Keep_Button,

        // 关闭程序
        US_Close,

        // 提交邮件
        US_Submit_Email,

        // 续费
        US_Click_Upgrade,

        // 操作指南
        US_Click_Guide,

        // 点击产品
        US_Click_Product,

        // 购买
        US_Click_Buy,

        //提交
        US_Submit_Button,

        //未捕获异常
        US_UnhandledEx,

        //未捕获的Dispatcher异常
        US_Unhandled_DispatcherEx
    }
}
