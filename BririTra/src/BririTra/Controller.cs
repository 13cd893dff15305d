/*
 * Keeps one shared set of activation state in static fields behind static properties, so every
 * caller sees the same license key, token, user details, status codes and proxy settings. Proxy
 * settings come in through SetProxyData or GetProxySettingsFromRegistry and go out through
 * SaveProxySettingsToRegistry. The two registry methods must agree on how the password is encoded.
 * The remaining helpers read processor and machine identity, fetch localized text, open the help
 * page, turn tick counts into dates and format dates as day/month/year text.
 */
namespace BririTra
{
	using System;
	using System.Drawing;
	using System.Diagnostics;
	using System.Linq;
	using System.Security.Cryptography;
	using System.Text;
	using System.Windows.Forms;
	using System.Management;
	using Newtonsoft.Json.Linq;

	/// <summary>
	/// Class containing all methods for the license activation.
	/// </summary>
	public class  Controller
	{

		#region Constants

		/// <summary>
		/// The status codes and the activation types below share one int space, and each of these
		/// values differs from every other one, including 1000 and 1001.
		/// </summary>
		public const int STATUS_IN_PROGRESS			= 0;
		public const int STATUS_START_ACTIVATION	= 3;
		public const int STATUS_START_REACTIVATION	= 4;
		public const int STATUS_CLOSE				= 5;
		public const int STATUS_SHOW_MESSAGE		= 11;
		public const int STATUS_SHOW_MESSAGE_WITH_LINK = 12;
		public const int STATUS_SHOW_MESSAGE_AND_CLOSE = 13;
		public const int STATUS_NOT_OK				= -1;
		public const int STATUS_ERR_SERVICE_BINDING = -100;
		public const int STATUS_ERR_SERVICE_SECURITY = -110;
		public const int STATUS_ERR_SERVICE_PROXY_AUTHORIZATION	= -120;

		public const int ACTIVATION_TYPE_STANDALONE = 1000;
		public const int ACTIVATION_TYPE_FROM_APPLICATION = 1001;

		public const string DEFAULT_LANGUAGE_CODE = "en";
		public const string GENERIC_MACHINE_NAME = "*";
		public const string LICENSE_MODE_ON_PREMISE_CLOSED = "ON-PREMISE-CLOSED-MODE";
		public const string LICENSE_MODE_DEMO = "DEMO-MODE";
		public const string LICENSE_VERSION = "2.0";
		#endregion

		#region Class properties

		/// <summary>
		/// Every backing field is static and has no locking, so a value set anywhere stays for the
		/// rest of the process and is seen by all callers.
		/// </summary>
		private static int	_activationType;
		private static string	_statusMessage;
		private static int  _applicationStatusCode;
		private static int  _licenseStatusCode;

		private static System.Drawing.Point _pFormLocation;

		private static string _currentLicenseKey;
		private static string _currentToken;
		private static string _currentVersion;
		private static string _currentLanguageCode;

		private static string _currentUserEmail;
		private static string _currentUserFirstName;
		private static string _currentUserLastName;
		private static string _currentUserRole;

		private static bool _bUseProxy;
		private static string _sProxyServer;
		private static int _iProxyPort;
		private static bool _bUseCredentials;
		private static string _sProxyUserName;
		private static string _sProxyPassword;
		public static int ACTIVATION_TYPE
		{
			get { return _activationType; }
			set { _activationType = value; }
		}

		public static string STATUS_MESSAGE
		{
			get { return _statusMessage; }
			set { _statusMessage = value; }
		}

		public static int APPLICATION_STATUS_CODE
		{
			get { return _applicationStatusCode; }
			set { _applicationStatusCode = value; }
		}

		public static int LICENSE_STATUS_CODE
		{
			get { return _licenseStatusCode; }
			set { _licenseStatusCode = value; }
		}

		/// <summary>
		/// Key of the license used for the current activation
		/// </summary>
		public static string CURRENT_LICENSE_KEY
		{
			get { return _currentLicenseKey; }
			set { _currentLicenseKey = value; }
		}

		public static string CURRENT_TOKEN
		{
			get { return _currentToken; }
			set { _currentToken = value; }
		}

		/// <summary>
		/// Version of the application to activate
		/// </summary>
		public static string CURRENT_VERSION
		{
			get { return _currentVersion; }
			set { _currentVersion = value; }
		}

		/// <summary>
		/// Current language code
		/// </summary>
		public static string CURRENT_LANGUAGE_CODE
		{
			get { return _currentLanguageCode; }
			set { _currentLanguageCode = value; }
		}

		/// <summary>
		/// Email of the user who performs the activation
		/// </summary>
		public static string CURRENT_USER_EMAIL
		{
			get { return _currentUserEmail; }
			set { _currentUserEmail = value; }
		}

		public static string CURRENT_USER_FIRST_NAME
		{
			get { return _currentUserFirstName; }
			set { _currentUserFirstName = value; }
		}

		public static string CURRENT_USER_LAST_NAME
		{
			get { return _currentUserLastName; }
			set { _currentUserLastName = value; }
		}

		public static string CURRENT_USER_ROLE
		{
			get { return _currentUserRole; }
			set { _currentUserRole = value; }
		}

		/// <summary>
		/// Form location.
		/// </summary>
		public static System.Drawing.Point FORM_LOCATION
		{
			get { return _pFormLocation; }
			set { _pFormLocation = value; }
		}

		/// <summary>
		/// Address of the licence service; the server environment names its host.
		/// </summary>
		public static string ServiceLicenseWebAddress
		{
			// The host is rebuilt from EnvironmentConfigFileController.GetSubDomain on every read
			// rather than cached, so each call reflects that method's current result.
			get { return "https://" + EnvironmentConfigFileController.GetSubDomain() + ".licensing.example/LicenseService.svc"; }
		}

		public static bool USE_PROXY
		{
			get { return _bUseProxy; }
			set { _bUseProxy = value; }
		}
		public static string PROXY_SERVER
		{
			get { return _sProxyServer; }
			set { _sProxyServer = value; }
		}
		public static int PROXY_PORT
		{
			get { return _iProxyPort; }
			set { _iProxyPort = value; }
		}
		public static bool USE_CREDENTIALS
		{
			get { return _bUseCredentials; }
			set { _bUseCredentials = value; }
		}
		public static string PROXY_USER_NAME
		{
			get { return _sProxyUserName; }
			set { _sProxyUserName = value; }
		}
		public static string PROXY_PASSWORD
		{
			get { return _sProxyPassword; }
			set { _sProxyPassword = value; }
		}

		#endregion

		#region Class methods

		public static string GetMachineCode()
		{
			// Reads the processorid property of the WMI Win32_Processor instance whose device id
			// is cpu0; a null property makes ToString throw instead of returning an empty code.
			return new ManagementObject("win32_processor.deviceid='cpu0'")["processorid"].ToString();
		}

		public static string GetMachineName()
		{
			return System.Environment.MachineName;
		}

		public static string GetUserName()
		{
			return System.Environment.UserDomainName + @"\" + System.Environment.UserName;
		}

		/// <summary>
		/// Assigns all six proxy fields without validation and writes nothing to the registry;
		/// SaveProxySettingsToRegistry has to be called to persist them.
		/// </summary>
		public static void SetProxyData(
			bool useProxy, string server, int port, bool useCredentials, string username, string password)
		{
			_bUseProxy = useProxy;
			_sProxyServer = server;
			_iProxyPort = port;
			_bUseCredentials = useCredentials;
			_sProxyUserName = username;
			_sProxyPassword = password;
		}

		/// <summary>
		/// The strings and the port are cleared up front, but USE_PROXY and USE_CREDENTIALS keep
		/// their earlier values when their registry entries are missing.
		/// </summary>
		public static void GetProxySettingsFromRegistry(bool onLocalMachine, bool useCurrentUserNewLocation = false)
		{
			PROXY_SERVER = "";
			PROXY_PORT = 0;
			PROXY_USER_NAME = "";
			PROXY_PASSWORD = "";

			// Proxy usage
			var value = ControllerRegistry.GetRegistryValue(onLocalMachine, ControllerRegistry.REG_KEY_ProxyEnabled, useCurrentUserNewLocation);
			// ProxyEnabled wins; the UseProxy entry is read only when ProxyEnabled returns null.
			if (value == null)
				value = ControllerRegistry.GetRegistryValue(onLocalMachine, ControllerRegistry.REG_KEY_UseProxy, useCurrentUserNewLocation);
			if (value != null)
			{
				// Accepts True/False text first, then an integer where only 1 enables the proxy,
				// so "2" or "yes" both leave it off.
				if (Boolean.TryParse(value.ToString(), out var boolProxy))
					USE_PROXY = boolProxy;
				else if (Int32.TryParse(value.ToString(), out var intProxy))
					USE_PROXY = intProxy == 1;
				else
					USE_PROXY = false;
			}

			// Proxy server
			value = ControllerRegistry.GetRegistryValue(onLocalMachine, ControllerRegistry.REG_KEY_ProxyServer, useCurrentUserNewLocation);
			if (value != null)
				PROXY_SERVER = value.ToString().Trim();

			// Proxy port
			value = ControllerRegistry.GetRegistryValue(onLocalMachine, ControllerRegistry.REG_KEY_ProxyPort, useCurrentUserNewLocation);
			if (value != null)
			{
				// A non-numeric port is treated the same as a missing one and becomes 0.
				if (!Int32.TryParse(value.ToString(), out var port))
					PROXY_PORT = 0;
				else
					PROXY_PORT = port;
			}

			// Proxy use credentials
			value = ControllerRegistry.GetRegistryValue(onLocalMachine, ControllerRegistry.REG_KEY_UseCredentials, useCurrentUserNewLocation);
			if (value != null)
			{
				if (!Boolean.TryParse(value.ToString(), out var useCredentials))
					USE_CREDENTIALS = false;
				else
					USE_CREDENTIALS = useCredentials;
			}

			// Proxy user name
			value = ControllerRegistry.GetRegistryValue(onLocalMachine, ControllerRegistry.REG_KEY_UserName, useCurrentUserNewLocation);
			if (value != null)
			{
				PROXY_USER_NAME = value.ToString().Trim();
				// This overrides the UseCredentials entry read just above: a non-empty user name
				// turns credentials on and an empty one turns them off, so the two reads must stay
				// in this order.
				USE_CREDENTIALS = !string.IsNullOrEmpty(PROXY_USER_NAME);
			}

			// Proxy password
			value = ControllerRegistry.GetRegistryValue(onLocalMachine, ControllerRegistry.REG_KEY_Password, useCurrentUserNewLocation);
			// SaveProxySettingsToRegistry protects the password for this machine, so both sides
			// must change together. A password saved before that carries only a checksum wrapper.
			if (value != null)
			{
				try
				{
					// The value is decoded from base64 and unprotected with machine scope, so only
					// the same machine can read it; bad base64 or a failed unprotect both fall
					// through to the catch.
					PROXY_PASSWORD = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(value.ToString().Trim()), null, DataProtectionScope.LocalMachine));
				}
				catch (Exception)
				{
					// If this unwrap also throws, the exception leaves the method with the earlier
					// proxy fields already set.
					PROXY_PASSWORD = HexCodec.HexChecksumCodec.UnwrapChecksum(value.ToString().Trim());
				}
			}
		}

		/// <summary>
		/// Writes every proxy setting, turning null strings into empty ones first so Trim and the
		/// password's protection get a string. The properties themselves are left non-null afterwards.
		/// </summary>
		public static void SaveProxySettingsToRegistry()
		{
			// Only the ProxyEnabled entry is written, never UseProxy; since the reader checks
			// ProxyEnabled first, the saved value takes precedence on the next load.
			ControllerRegistry.SetRegistryValue(ControllerRegistry.REG_KEY_ProxyEnabled, USE_PROXY);

			if (PROXY_SERVER == null)
				PROXY_SERVER = "";
			// Unlike the reader, these setters take no machine or user-location flag.
			ControllerRegistry.SetRegistryValue(
				ControllerRegistry.REG_KEY_ProxyServer, PROXY_SERVER.Trim());

			ControllerRegistry.SetRegistryValue(
				ControllerRegistry.REG_KEY_ProxyPort, PROXY_PORT);

			ControllerRegistry.SetRegistryValue(ControllerRegistry.REG_KEY_UseCredentials, USE_CREDENTIALS);

			if (PROXY_USER_NAME == null)
				PROXY_USER_NAME = "";
			ControllerRegistry.SetRegistryValue(
				ControllerRegistry.REG_KEY_UserName, PROXY_USER_NAME.Trim());

			if (PROXY_PASSWORD == null)
				PROXY_PASSWORD = "";
			// An empty password is still protected and stored, so reading it back on the same
			// machine gives an empty string, not a missing value.
			ControllerRegistry.SetRegistryValue(
				ControllerRegistry.REG_KEY_Password, Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(PROXY_PASSWORD), null, DataProtectionScope.LocalMachine)));
		}

		public static void GoToHelp()
		{
			// The language code fills the format's first placeholder; if it was never set,
			// string.Format inserts an empty string for the null.
			string sUrl = string.Format(OnlineForm.BRAVERIA_HELP_URL, CURRENT_LANGUAGE_CODE);
			System.Diagnostics.Process.Start(sUrl);
		}

		public static string GetButtonText(string key)
		{
			const string KEY_PREFIX = "BUTTON_";
			// For example, key OK is looked up as BUTTON_OK.
			return GetText(KEY_PREFIX + key);
		}

		public static string GetText(string key)
		{
			return PRIVIVEX.Localization.GetText(key);
		}

		public static string GetText(string key, params object[] args)
		{
			return PRIVIVEX.Localization.GetText(key, args);
		}

		/// <summary>
		/// Null, non-numeric or overflowing text fails the parse and is swallowed here, while
		/// out-of-range ticks are caught in the long overload, so every failure returns
		/// DateTime.MinValue.
		/// </summary>
		public static DateTime ConvertTicksToDatetime(string sTicks)
		{
			var oDate = DateTime.MinValue;
			try
			{
				var lTicks = long.Parse(sTicks);
				oDate = ConvertTicksToDatetime(lTicks);

			}
			catch (Exception) { }
			return oDate;
		}

		public static DateTime ConvertTicksToDatetime(long lTicks)
		{
			var oDate = DateTime.MinValue;

			try
			{
				// Ticks below zero or above DateTime.MaxValue.Ticks throw
				// ArgumentOutOfRangeException, which is caught below; the result is then MinValue,
				// the same as for ticks 0, so callers cannot tell the two apart.
				oDate = new DateTime(lTicks);

			}
			catch (Exception) { }

			return oDate;

		}
		public static string ConvertDatetimeToString(DateTime dt)
		{
			// Day and month are zero-padded to two digits but the year is not, so day 5 and month
			// 3 give 05/03/ followed by the year as is.
			return string.Format("{0:00}/{1:00}/{2}", dt.Day, dt.Month, dt.Year);
		}

		public static string RemoveWhitespace(string input)
		{
			// Drops every character for which Char.IsWhiteSpace is true, including tabs, line
			// breaks and non-breaking spaces; a null input throws on ToCharArray.
			return new string(input.ToCharArray()
				.Where(c => !Char.IsWhiteSpace(c))
				.ToArray());
		}

		#endregion
	}
}
