using System;
using System.Collections.Generic;
namespace Privovex.Models.Other
{
    /// <summary>
    /// 自动填充词
    /// </summary>
    public class AutoCompleteEntry
    {
        /// <summary>
        /// 构造一个自动填充词条
        /// </summary>
        /// <param name="name">展示用的词条名</param>
        /// <param name="code">词条对应的代码</param>
        /// <param name="typeName">代码的类型名</param>
        /// <param name="keywords">有助于搜索的关键字</param>
        public AutoCompleteEntry(string name, string code, string typeName, params string[] keywords)
        {
            // 初始化词条名
            Name = name;

            // 初始化代码
            Code = code;

            // 初始化代码类型名
            StockTypeMessage = typeName;

            // 搜索时参考的关键词列表
            KeywordStrings.AddRange(keywords);
        }

        /// <summary>
        /// 用于提高搜索准确度的关键词
        /// </summary>
        public List<String> KeywordStrings
        {
            // Created on first access with Name and Code as the first two entries. The constructor
            // sets both before calling AddRange, so they are present. Later changes to Name or
            // Code do not update the list.
            get { return keywordStrings ?? (keywordStrings = new List<string> {Name, Code}); }
        }

        private List<String> keywordStrings;

        /// <summary>
        /// 词条名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 词条对应的代码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 代码的类型
        /// </summary>
        public String StockTypeMessage { get; set; }

        #region 方法

        ///<summary>
        ///对自动补齐搜索出来的名字进行格式化处理
        ///</summary>
        ///<returns></returns>
        public string DisplayName()
        {
            // For Name "ABC" and Code "123" this gives "$ABC(123)^".
            return String.Format("${0}({1})^", this.Name, this.Code);
        }

        public override string ToString()
        {
            // A null Code, Name or StockTypeMessage throws here. Padding never truncates, so a
            // nine-character code pushes Name one column right.
            return String.Format("{0}{1}{2}", Code.PadRight(8), Name.PadRight(6),
                                 StockTypeMessage.PadLeft(6));
        }

        #endregion
    }
}
