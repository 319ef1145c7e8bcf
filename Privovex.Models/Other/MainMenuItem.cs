using System.Runtime.Serialization;

namespace Privovex.Models.Other
{
    /// <summary>
    /// 菜单项
    /// </summary>
    [DataContract]
    public class MainMenuItem
    {
        /// <summary>
        /// 菜单编号
        /// </summary>
        [DataMember(Name = "id")]
        public int Id { get; set; }

        /// <summary>
        /// 菜单标题
        /// </summary>
        [DataMember(Name = "title")]
        public string Title { get; set; }

        /// <summary>
        /// 菜单命令
        /// </summary>
        public global::System.Windows.Input.ICommand Command { get; set; }
    }
}
