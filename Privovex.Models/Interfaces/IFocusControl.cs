/*
 * One-method contract through which text is delivered to a control as a single string.
 */
namespace Privovex.Models.Interfaces
{
    /// <summary>
    /// 接收键盘自动输入的控件
    /// </summary>
    public interface IFocusControl
    {
        void GetInput(string content);
    }
}
