/*
 * A step in the OpenID Connect sign-in. It receives the user name and OpenID settings through its
 * navigation bundle and exposes them to the view. When the view assigns the authentication result,
 * it sends the tokens and user name on to EnterViewModel. Setting OpenIdAuthenticationInfo is what
 * starts that navigation, so InitFromBundle must already have supplied UserName.
 */
using System.Collections.Generic;
using System.Linq;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using ElbeRix.Flow.Client.MvvmCross.Helpers;
using ElbeRix.Flow.Client.MvvmCross.Services.Interfaces;
using ElbeRix.Flow.Communication.DC.Administration;
using ElbeRix.Flow.Communication.DC.Authentication;
using ElbeRix.Framework;
using ElbeRix.Flow.Client.MvvmCross.Services;
using Cirrious.MvvmCross.Plugins.Messenger;

namespace ElbeRix.Flow.Client.MvvmCross.ViewModels
{
    public class OpenIdConnectViewModel : ViewModelBase
    {
        #region fields
        /// <summary>
        /// Backing field for OpenIdAuthenticationInfo, which ShowEnterView reads right after the
        /// setter stores it.
        /// </summary>
        private SharedOpenIdAuthenticationInfo openIdAuthenticationInfo;
        #endregion fields

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            base.InitFromBundle(parameters);

            // A null or empty bundle leaves UserName and OpenIdConfiguration unset. A non-empty
            // bundle must hold all five keys, because the dictionary indexer throws on a missing
            // key.
            if (parameters != null && parameters.Data.Any())
            {
                UserName = parameters.Data["USER_NAME"];

                OpenIdConfiguration = new SharedOpenIdConfiguration()
                {
                    AuthorityUrl = parameters.Data["OPEN_ID_AUTOROTY_URL"],
                    ClientId = parameters.Data["OPEN_ID_CLIENT_ID"],
                    ClientSecret = parameters.Data["OPEN_ID_CLIENT_SECRET"],
                    Scope = parameters.Data["OPEN_ID_SCOPE"]
                };
            }
        }

        #region properties

        public string UserName { get; set; }

        public SharedOpenIdConfiguration OpenIdConfiguration { get; private set; }

        public SharedOpenIdAuthenticationInfo OpenIdAuthenticationInfo
        {
            get
            {
                return openIdAuthenticationInfo;
            }
            // Assigning a value navigates immediately, and the value must not be null because
            // ShowEnterView reads its token fields.
            set
            {
                openIdAuthenticationInfo = value;
                ShowEnterView();
            }
        }
        #endregion properties

        private void ShowEnterView()
        {
            // Bundle values are strings, so the expiration travels as its ToString text under
            // these exact key names.
            var parameters = new MvxBundle(new Dictionary<string, string>
            {
                { "OPEN_ID_ACCESS_TOKEN", openIdAuthenticationInfo.AccessToken },
                { "OPEN_ID_ACESS_TOKEN_EXPIRATION", openIdAuthenticationInfo.AccessTokenExpiration.ToString() },
                { "OPEN_ID_IDENTITY_TOKEN", openIdAuthenticationInfo.IdentityToken },
                { "OPEN_ID_REFRESH_TOKEN", openIdAuthenticationInfo.RefreshToken },
                { "USER_NAME", UserName }
            });

            ShowViewModel<EnterViewModel>(parameters);
        }
    }
}
