/*
 * Provides one lazily created shared instance and a build number taken from an embedded resource
 * string.
 */
using System;
using System.Security.Cryptography;
using System.Windows.Forms;
using Newtonsoft.Json;
using WelroTia.Properties;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Web;
namespace WelroTia
{
	class CommonMethod
	{
		private static CommonMethod _CommonMethod;
		public static CommonMethod GetInst()
		{
			if (_CommonMethod == null)
			{
				_CommonMethod = new CommonMethod();
			}
			return _CommonMethod;
		}
		/// <summary>
		/// Keeps the first ten characters and removes hyphens; this throws if the resource is
		/// shorter than ten characters.
		/// </summary>
		public string GetBuildNO()
		{
			return Resources.BuildDate.Substring(0, 10).Replace("-", "");
		}
	}
}
