/*
 * Bindable fields describing one room user, from account and nickname to device details, status
 * and head image. Each property pairs a private field with a setter that raises PropertyChanged
 * under the property's own name.
 */
using Privovex.Utilities.Common;

namespace Privovex.BroadcastRoom.ViewModels
{
    public class RoomUserViewModel : ViewModelBase
    {
        private long account;
        public long Account
        {
            get { return account; }
            set
            {
                // No equality check is made in any setter here, so assigning an unchanged value
                // still raises PropertyChanged and refreshes bindings.
                account = value;
                OnPropertyChanged("Account");
            }
        }

        private string nickname;
        public string Nickname
        {
            get { return nickname; }
            set
            {
                nickname = value;
                OnPropertyChanged("Nickname");
            }
        }

        private string token;
        /// <summary>
        /// Stored and raised like the other fields; this class does not check or transform it.
        /// </summary>
        public string Token
        {
            get { return token; }
            set
            {
                token = value;
                OnPropertyChanged("Token");
            }
        }

        private string device;
        public string Device
        {
            get { return device; }
            set
            {
                device = value;
                OnPropertyChanged("Device");
            }
        }

        private string deviceNo;
        public string DeviceNo
        {
            get { return deviceNo; }
            set
            {
                deviceNo = value;
                OnPropertyChanged("DeviceNo");
            }
        }

        private int status;
        /// <summary>
        /// Status, StatusTime and Identity are plain integers whose meanings are not defined in
        /// this class.
        /// </summary>
        public int Status
        {
            get { return status; }
            set
            {
                status = value;
                OnPropertyChanged("Status");
            }
        }

        private int statusTime;
        public int StatusTime
        {
            get { return statusTime; }
            set
            {
                statusTime = value;
                OnPropertyChanged("StatusTime");
            }
        }

        private int identity;
        public int Identity
        {
            get { return identity; }
            set
            {
                identity = value;
                OnPropertyChanged("Identity");
            }
        }

        private string headImage;
        /// <summary>
        /// Held as a string exactly as assigned; nothing here loads or validates it.
        /// </summary>
        public string HeadImage
        {
            get { return headImage; }
            set
            {
                headImage = value;
                OnPropertyChanged("HeadImage");
            }
        }
    }
}
