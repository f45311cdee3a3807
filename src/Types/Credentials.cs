/*
 * Holds a login, password and optional X.509 certificate as read-only values that only a
 * constructor sets.
 */
using System.Security.Cryptography.X509Certificates;

namespace Lorvalor.Platform.Configuration.Types
{
	#region Class Credentials

	/// <summary>
	/// Přihlašovací údaje
	/// </summary>
	public class Credentials
	{
		public string Login { get; private set; }

		public string Password { get; private set; }

		/// <summary>
		/// Lze-li certifikát použít, je nastaven.
		/// </summary>
		public X509Certificate Certificate { get; private set; }

		/// <summary>
		/// Produces an empty credential set: both strings are empty rather than null, and there is
		/// no certificate.
		/// </summary>
		public Credentials()
		{
			this.Login = string.Empty;
			this.Password = string.Empty;
			this.Certificate = null;
		}

		public Credentials(string login, string password, X509Certificate certificate)
		{
			this.Login = login;
			this.Password = password;
			this.Certificate = certificate;
		}
	}

	#endregion
}
