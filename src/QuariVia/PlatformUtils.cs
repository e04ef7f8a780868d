/*
 * Holds two static lookups that both return null on every platform.
 */
namespace QuariVia {
	class PlatformUtils {
		public PlatformUtils () {
		}

		// Package Name
		public static string GetPackageName () {
			return null;
		}

		public static string GetAppVersion () {
			return null;
		}
	}
}
