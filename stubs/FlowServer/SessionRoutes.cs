// Stand-in for the Flow server: server info, sign-in (password, external credentials, OpenID tokens it issues) and sittings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using ElbeRix.Flow.Communication.DC;
using ElbeRix.Flow.Communication.DC.Authentication;
using Newtonsoft.Json.Linq;

namespace ElbeRix.Flow.Server
{
	public partial class FlowServer
	{
		/// <summary>The sittings handed out, by sitting key; a user's newest sign-in is the active one.</summary>
		readonly Dictionary<Guid, Sitting> sittings = new Dictionary<Guid, Sitting>();
		/// <summary>The OpenID tokens issued: token, user and expiry.</summary>
		readonly Dictionary<string, (string Login, DateTime Expires)> tokens = new Dictionary<string, (string, DateTime)>();
		readonly Dictionary<string, SharedUserOptions> userOptions = new Dictionary<string, SharedUserOptions>();

		void AddSessionRoutes()
		{
			data.ServerInfo.TranslationsXml = new XElement("Translations", data.Translations.Select(language =>
				new XElement("Language", new XAttribute("Code", language.Key), language.Value.Select(text =>
					new XElement("Text", new XAttribute("Key", text.Key), text.Value))))).ToString();
			if (data.LoginOptions.OpenIdConfiguration != null)
				data.LoginOptions.OpenIdConfiguration.AuthorityUrl = Resolve(data.LoginOptions.OpenIdConfiguration.AuthorityUrl);

			routes["ServerInfo"] = r => data.ServerInfo;
			routes["LoginOptions"] = r => data.LoginOptions;
			routes["RequiredCredentials"] = r => new SharedRequiredCredentialCollection
			{
				FlowPasswordRequired = true,
				ExternalCredentials = (FindUser(r.Arg("USER"))?.ExternalCredentials ?? new List<SharedExternalCredential>())
					.Select(c => new SharedExternalCredential { Domain = c.Domain, UserName = c.UserName }).ToList()
			};
			routes["StartSession"] = r =>
			{
				var credential = r.BodyAs<SharedFlowCredential>();
				var user = FindUser(r.Arg("USER"));
				var signedIn = user != null && (credential.BearerToken != null
					? ValidToken(credential.BearerToken) == user.Login
					: user.Password != null && credential.FlowPassword == user.Password);
				if (!signedIn)
					throw new Failure(HttpStatusCode.BadRequest, "UserError", "Wrong user name or password.");
				return SignIn(user, credential, r.ArgOrNull("LANGUAGE"));
			};
			routes["StartSessionWithOpenId"] = r =>
			{
				var credential = r.BodyAs<SharedFlowCredential>();
				var user = FindUser(ValidToken(credential.BearerToken ?? ""))
					?? throw new Failure(HttpStatusCode.BadRequest, "UserError", "The identity token is not valid.");
				return SignIn(user, credential, r.ArgOrNull("LANGUAGE"));
			};
			routes["RestoreSession"] = r =>
			{
				var sitting = SittingOf(r, false);
				Activate(sitting);
				return SharedSession(sitting, r.ArgOrNull("LANGUAGE"));
			};
			routes["Theme"] = r => { SittingOf(r); return data.Theme; };
			routes["Ping"] = r => { SittingOf(r); return null; };
			routes["TakeBackSitting"] = r => { Activate(SittingOf(r, false)); return null; };
			routes["LogOut"] = r => { sittings.Remove(SittingOf(r, false).SittingKey); return null; };
			routes["UserOptions"] = r => { userOptions[SittingOf(r).Login] = r.BodyAs<SharedUserOptions>(); return null; };
			routes["DeviceToken"] = r => { SittingOf(r).DeviceToken = r.Arg("TOKEN"); return null; };

			// The OpenID sign-in service: a user name and password give tokens, a refresh token new ones
			// (it stays valid, so a client that kept an older one can still refresh).
			routes["openid/token"] = r =>
			{
				var body = JObject.Parse(r.Body);
				var user = FindUser((string)body["UserName"]);
				if (user == null || user.Password == null || user.Password != (string)body["Password"])
					throw new Failure(HttpStatusCode.BadRequest, "UserError", "Wrong user name or password.");
				return Tokens(user);
			};
			routes["openid/refresh"] = r =>
			{
				var refreshToken = (string)JObject.Parse(r.Body)["RefreshToken"] ?? "";
				var user = FindUser(ValidToken(refreshToken))
					?? throw new Failure(HttpStatusCode.BadRequest, "UserError", "The refresh token is not valid.");
				return Tokens(user);
			};
		}

		/// <summary>The user signing in with the login or the e-mail address (as OpenID gives it).</summary>
		User FindUser(string login)
		{
			return data.Users.FirstOrDefault(u => string.Equals(u.Login, login, StringComparison.OrdinalIgnoreCase) || string.Equals(u.Email, login, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>The user the token was issued to, or null when unknown or expired.</summary>
		string ValidToken(string token)
		{
			return tokens.TryGetValue(token, out var issued) && issued.Expires > DateTime.Now ? issued.Login : null;
		}

		SharedOpenIdAuthenticationInfo Tokens(User user)
		{
			string Issue(DateTime expires)
			{
				var token = Guid.NewGuid().ToString("N");
				tokens[token] = (user.Login, expires);
				return token;
			}
			var expiration = DateTime.Now + TimeSpan.FromMinutes(data.AccessTokenMinutes);
			return new SharedOpenIdAuthenticationInfo
			{
				AccessToken = Issue(expiration),
				AccessTokenExpiration = expiration,
				IdentityToken = Issue(expiration),
				RefreshToken = Issue(DateTime.MaxValue),
				Email = user.Email,
				IsPrimaryFlowToken = true,
			};
		}

		/// <summary>Checks the other systems' passwords, then opens a sitting, which becomes the user's active one.</summary>
		SharedSession SignIn(User user, SharedFlowCredential credential, string clientLanguage)
		{
			foreach (var required in user.ExternalCredentials)
			{
				var given = credential.ExternalCredentialInfos?.FirstOrDefault(c => c.Domain == required.Domain);
				if (given?.Password != required.Password)
					throw new Failure(HttpStatusCode.BadRequest, "UserError", "Wrong password for " + required.Domain + ".");
			}
			var sitting = new Sitting { SessionKey = Guid.NewGuid(), SittingKey = Guid.NewGuid(), Login = user.Login };
			sittings[sitting.SittingKey] = sitting;
			Activate(sitting);
			return SharedSession(sitting, clientLanguage);
		}

		void Activate(Sitting sitting)
		{
			foreach (var other in sittings.Values.Where(s => s.Login == sitting.Login))
				other.Active = other == sitting;
		}

		/// <summary>The user's language: the one chosen in the user options, else the user's, else the client's.</summary>
		SharedSession SharedSession(Sitting sitting, string clientLanguage)
		{
			var user = FindUser(sitting.Login);
			var languages = data.ServerInfo.Languages.Select(l => l.Code).ToList();
			var language = new[] { userOptions.TryGetValue(user.Login, out var options) ? options.LanguageCode : null, user.LanguageCode, clientLanguage }
				.FirstOrDefault(l => languages.Contains(l)) ?? languages[0];
			return new SharedSession
			{
				SessionKey = sitting.SessionKey,
				SittingKey = sitting.SittingKey,
				Login = user.Login,
				UserFullName = user.FullName,
				AdSynced = user.AdSynced,
				LanguageCode = language,
				Culture = language,
			};
		}

		/// <summary>
		/// The request's sitting. An unknown one is answered InvalidSitting; one that is not the
		/// user's active sitting UserDoesNotHaveLock (unless activeOnly is false). A bearer token
		/// sent with it must be an access token the server issued to the user and still valid.
		/// </summary>
		Sitting SittingOf(Request r, bool activeOnly = true)
		{
			if (!Guid.TryParse(r.ArgOrNull("SITTING"), out var key) || !sittings.TryGetValue(key, out var sitting))
				throw new Failure(HttpStatusCode.Unauthorized, "InvalidSitting", "Your session has ended. Please sign in again.");
			if (activeOnly && !sitting.Active)
				throw new Failure(HttpStatusCode.Conflict, "UserDoesNotHaveLock", "You have signed in on another device.");
			if (r.BearerTokenOrNull != null && ValidToken(r.BearerTokenOrNull) != sitting.Login)
				throw new Failure(HttpStatusCode.Unauthorized, "UserError", "The access token is not valid or has expired.");
			return sitting;
		}

		class Sitting
		{
			public Guid SessionKey { get; set; }
			public Guid SittingKey { get; set; }
			public string Login { get; set; }
			public bool Active { get; set; }
			public string DeviceToken { get; set; }
		}
	}
}
