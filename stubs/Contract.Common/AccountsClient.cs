// Stand-in for the sign-in service, which can't be had here: one shared client and nothing more.
namespace Contract.Common
{
    /// <summary>
    /// The client of the sign-in service.
    /// </summary>
    public class AccountsClient
    {
        private static readonly AccountsClient Shared = new AccountsClient();

        private AccountsClient()
        {
        }

        /// <summary>
        /// Gets the shared client.
        /// </summary>
        public static AccountsClient Instance()
        {
            return Shared;
        }
    }
}
