namespace Privovex.Controls.Others.SmithHtmlEditor.Toolbar
{
    // 仅为 KLine 的 TextInfo.xaml.cs 中的 using 而存在
    internal static class ToolbarNamespace
    {
    }
}
