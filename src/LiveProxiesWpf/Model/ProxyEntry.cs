/*
 * Holds one proxy and its check results as an ObservableObject, so bound views refresh when a
 * Set-backed property changes. The text fields start as a single space and Ping starts at -1.
 * HasCredentials and Tested are plain auto-properties that raise no change notification. ToString
 * rebuilds the colon-separated line.
 */
using LiveProxiesMVVM.ViewModel;

namespace LiveProxiesWpf.Model
{
    public class ProxyEntry : GalaSoft.MvvmLight.ObservableObject
    {
        private string address = " ";
        public string Address
        {
            get { return address; }
            set
            {
                // Set checks for equality first, so assigning the same address raises no event.
                Set(() => Address, ref address, value);
            }
        }

        private string port = " ";
        public string Port
        {
            get { return port; }
            set
            {
                Set(() => Port, ref port, value);
            }
        }
        private string user = " ";
        public string User
        {
            get { return user; }
            set
            {
                Set(() => User, ref user, value);
            }
        }
        
        private string pass = " ";
        public string Pass
        {
            get { return pass; }
            set
            {
                Set(() => Pass, ref pass, value);
            }
        }

        private string country = " ";
        public string Country
        {
            get { return country; }
            set
            {
                Set(() => Country, ref country, value);
            }
        }

        private string provider = " ";
        public string Provider
        {
            get { return provider; }
            set
            {
                Set(() => Provider, ref provider, value);
            }
        }

        private string result = " ";
        public string Result
        {
            get { return result; }
            set
            {
                Set(() => Result, ref result, value);
            }
        }

        private double ping = -1;
        public double Ping
        {
            get { return ping; }
            set
            {
                Set(() => Ping, ref ping, value);
            }
        }

        /// <summary>
        /// Setting this after binding will not refresh the view, since it raises no event.
        /// </summary>
        public bool HasCredentials { get; set; }

        public bool Tested { get; set; }

        public override string ToString()
        {
            string str = "";

            if (HasCredentials)
            {
                str = Address + ":" + Port + ":" + User + ":" + Pass;
            }
            else
                str = Address + ":" + Port;

            return str;
        }

    }
}
