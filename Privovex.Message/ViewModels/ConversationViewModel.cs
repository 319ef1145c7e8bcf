/*
 * Wraps a conversation model for binding. The model constructor copies room, title, image, rank,
 * unread count, last message, group flag, category and chat partner. Every copied property except
 * MessageCategory and ChatToUserId raises change notification when it is set. Conversations are
 * ordered by Rank through CompareTo, so an ascending sort puts lower ranks first.
 */
using System.Collections.Generic;
using Privovex.Models;
using Privovex.Models.Message;
using Privovex.Utilities.Common;

namespace Privovex.Message.ViewModels
{
    public class ConversationViewModel : ViewModelBase,System.IComparable
    {
        private MessageInfo lastMessage;
        private bool needOperateGroup;
        private long rank;
        private string roomId;
        private string roomImage;
        private string title;
        private int unreadMessageAmount;

        /// <summary>
        /// Leaves every property at its default value.
        /// </summary>
        public ConversationViewModel()
        {
            
        }

        /// <summary>
        /// The model must not be null. Values go through the setters, so each notifying property
        /// raises its change event during construction.
        /// </summary>
        public ConversationViewModel(Conversation model)
        {
            RoomId = model.RoomId;
            MessageCategory = model.MessageCategory;
            Title = model.Title;
            RoomImage = model.RoomImage;
            Rank = model.Rank;
            UnreadMessageAmount = model.UnreadMessageAmount;
            LastMessage = model.LastMessage;
            NeedOperateGroup = model.NeedOperateGroup;
            ChatToUserId = model.ChatToUserId;
        }
        public int ChatToUserId { get; set; }
        public MessageCategory MessageCategory { get; set; }
        /// <summary>
        /// Neither constructor fills this list and it raises no change notification, so callers
        /// assign it themselves.
        /// </summary>
        public List<MessageModel> MessageList { get; set; }
        public string RoomId
        {
            get { return roomId; }
            set
            {
                roomId = value;
                OnPropertyChanged("RoomId");
            }
        }

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        public string RoomImage
        {
            get { return roomImage; }
            set
            {
                roomImage = value;
                OnPropertyChanged("RoomImage");
            }
        }

        /// <summary>
        /// Rank is the only value CompareTo uses to order conversations.
        /// </summary>
        public long Rank
        {
            get { return rank; }
            set
            {
                rank = value;
                OnPropertyChanged("Rank");
            }
        }

        public int UnreadMessageAmount
        {
            get { return unreadMessageAmount; }
            set
            {
                unreadMessageAmount = value;
                OnPropertyChanged("UnreadMessageAmount");
            }
        }


        public MessageInfo LastMessage
        {
            get { return lastMessage; }
            set
            {
                lastMessage = value;
                OnPropertyChanged("LastMessage");
            }
        }


        public bool NeedOperateGroup
        {
            get { return needOperateGroup; }
            set
            {
                needOperateGroup = value;
                OnPropertyChanged("NeedOperateGroup");
            }
        }

        /// <summary>
        /// Anything that is not a ConversationViewModel, including null, compares as smaller, so
        /// this instance sorts after it. Between two conversations, ranks 3 and 7 give -1, which
        /// places rank 3 first in an ascending sort.
        /// </summary>
        public int CompareTo(object obj)
        {
            var other = obj as ConversationViewModel;
            if (other == null)
                return 1;
            return Rank.CompareTo(other.Rank);
        }
    }
}
