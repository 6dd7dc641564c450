// Stand-in for the OAuthBase plug-in (OAuth 1.0 request signing): HMAC-SHA1 signatures written from RFC 5849.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace OAuth
{
	public class OAuthBase
	{
		public string GenerateTimeStamp()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
		}

		public string GenerateNonce()
		{
			// A 32-character hex nonce. The plug-in gives a random decimal number instead.
			return Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
		}

		// RFC 5849 3.4: base string = METHOD & enc(base URI) & enc(sorted parameters: the query's and the oauth_* ones);
		// key = enc(consumer secret) & enc(token secret); signature = Base64(HMAC-SHA1(key, base string)).
		public string GenerateSignature(Uri url, string consumerKey, string consumerSecret, string token, string tokenSecret,
			string httpMethod, string timeStamp, string nonce, out string normalizedUrl, out string normalizedRequestParameters)
		{
			List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
			foreach (string pair in url.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int equals = pair.IndexOf('=');
				parameters.Add(new KeyValuePair<string, string>(Decode(equals < 0 ? pair : pair.Substring(0, equals)),
					equals < 0 ? string.Empty : Decode(pair.Substring(equals + 1))));
			}
			parameters.Add(new KeyValuePair<string, string>("oauth_consumer_key", consumerKey));
			parameters.Add(new KeyValuePair<string, string>("oauth_nonce", nonce));
			parameters.Add(new KeyValuePair<string, string>("oauth_signature_method", "HMAC-SHA1"));
			parameters.Add(new KeyValuePair<string, string>("oauth_timestamp", timeStamp));
			parameters.Add(new KeyValuePair<string, string>("oauth_version", "1.0"));
			if (!string.IsNullOrEmpty(token))
			{
				parameters.Add(new KeyValuePair<string, string>("oauth_token", token));
			}

			normalizedUrl = url.Scheme.ToLowerInvariant() + "://" + url.Host.ToLowerInvariant()
				+ (url.IsDefaultPort ? string.Empty : ":" + url.Port) + url.AbsolutePath;
			normalizedRequestParameters = string.Join("&", parameters
				.Select(p => new KeyValuePair<string, string>(EscapeUriDataStringRfc3986(p.Key), EscapeUriDataStringRfc3986(p.Value)))
				.OrderBy(p => p.Key, StringComparer.Ordinal).ThenBy(p => p.Value, StringComparer.Ordinal)
				.Select(p => p.Key + "=" + p.Value));

			string signatureBase = httpMethod.ToUpperInvariant() + "&" + EscapeUriDataStringRfc3986(normalizedUrl)
				+ "&" + EscapeUriDataStringRfc3986(normalizedRequestParameters);
			string key = EscapeUriDataStringRfc3986(consumerSecret) + "&" + EscapeUriDataStringRfc3986(tokenSecret);
			return Convert.ToBase64String(HMACSHA1.HashData(Encoding.UTF8.GetBytes(key), Encoding.UTF8.GetBytes(signatureBase)));
		}

		// Percent-encodes all but the unreserved characters (A-Z a-z 0-9 - . _ ~), as RFC 3986 and RFC 5849 3.6 ask.
		public static string EscapeUriDataStringRfc3986(string value)
		{
			return Uri.EscapeDataString(value ?? string.Empty);
		}

		private static string Decode(string value)
		{
			return Uri.UnescapeDataString(value.Replace('+', ' '));
		}
	}
}
