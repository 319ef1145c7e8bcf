/*
 * Delegates ordering to ConversationViewModel.CompareTo. MessageManager sets Rank to a negated
 * millisecond time, so newer conversations get lower ranks.
 */
using System.Collections.Generic;
using Privovex.Message.ViewModels;

namespace Privovex.Message.Others
{
    /// <summary>
    /// 按 ConversationViewModel 自身的比较（Rank 小的在前）排列会话
    /// </summary>
    public class ConversationComparer : IComparer<ConversationViewModel>
    {
        public int Compare(ConversationViewModel x, ConversationViewModel y)
        {
            return x.CompareTo(y);
        }
    }
}
