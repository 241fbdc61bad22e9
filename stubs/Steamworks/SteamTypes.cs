// Stand-in for Steamworks.NET (Steam sign-in and store): the id, enum and callback-data types.
using System;

namespace Steamworks
{
	public struct AppId_t : IEquatable<AppId_t>
	{
		public static readonly AppId_t Invalid = new AppId_t(0);
		public uint m_AppId;

		public AppId_t(uint value) { m_AppId = value; }

		public static explicit operator AppId_t(uint value) { return new AppId_t(value); }
		public static explicit operator uint(AppId_t that) { return that.m_AppId; }
		public static bool operator ==(AppId_t x, AppId_t y) { return x.m_AppId == y.m_AppId; }
		public static bool operator !=(AppId_t x, AppId_t y) { return !(x == y); }
		public bool Equals(AppId_t other) { return m_AppId == other.m_AppId; }
		public override bool Equals(object other) { return other is AppId_t && this == (AppId_t)other; }
		public override int GetHashCode() { return m_AppId.GetHashCode(); }
		public override string ToString() { return m_AppId.ToString(); }
	}

	/// <summary>
	/// Unlike Steamworks.NET, this stub has no equality operators or uint conversions here, so ids
	/// compare only through m_AccountID.
	/// </summary>
	public struct AccountID_t
	{
		public uint m_AccountID;

		public AccountID_t(uint value) { m_AccountID = value; }

		public override string ToString() { return m_AccountID.ToString(); }
	}

	// 64-bit Steam id: account id in the low 32 bits, then 20 bits instance, 4 bits account type, 8 bits universe.
	public struct CSteamID : IEquatable<CSteamID>
	{
		public static readonly CSteamID Nil = new CSteamID();
		public ulong m_SteamID;

		public CSteamID(ulong id) { m_SteamID = id; }

		public AccountID_t GetAccountID() { return new AccountID_t((uint)(m_SteamID & 0xFFFFFFFFul)); }
		private uint Instance { get { return (uint)(m_SteamID >> 32) & 0xFFFFF; } }
		private uint AccountType { get { return (uint)(m_SteamID >> 52) & 0xF; } }
		private uint Universe { get { return (uint)(m_SteamID >> 56) & 0xFF; } }

		public bool IsValid()
		{
			// type 0 is Invalid, 1 Individual; universes 1..4 exist
			if (AccountType == 0 || AccountType > 10 || Universe == 0 || Universe > 4) return false;
			if (AccountType == 1 && (GetAccountID().m_AccountID == 0 || Instance > 4)) return false;
			return true;
		}

		public static bool operator ==(CSteamID x, CSteamID y) { return x.m_SteamID == y.m_SteamID; }
		public static bool operator !=(CSteamID x, CSteamID y) { return !(x == y); }
		public bool Equals(CSteamID other) { return m_SteamID == other.m_SteamID; }
		public override bool Equals(object other) { return other is CSteamID && this == (CSteamID)other; }
		public override int GetHashCode() { return m_SteamID.GetHashCode(); }
		public override string ToString() { return m_SteamID.ToString(); }
	}

	public struct DlcInstalled_t
	{
		public AppId_t m_nAppID;
	}

	[Flags]
	public enum EFriendFlags
	{
		k_EFriendFlagNone = 0x00,
		k_EFriendFlagBlocked = 0x01,
		k_EFriendFlagFriendshipRequested = 0x02,
		k_EFriendFlagImmediate = 0x04,
		k_EFriendFlagClanMember = 0x08,
		k_EFriendFlagOnGameServer = 0x10,
		k_EFriendFlagRequestingFriendship = 0x80,
		k_EFriendFlagRequestingInfo = 0x100,
		k_EFriendFlagIgnored = 0x200,
		k_EFriendFlagIgnoredFriend = 0x400,
		k_EFriendFlagChatMember = 0x1000,
		k_EFriendFlagAll = 0xFFFF,
	}

	public enum EOverlayToStoreFlag
	{
		k_EOverlayToStoreFlag_None = 0,
		k_EOverlayToStoreFlag_AddToCart = 1,
		k_EOverlayToStoreFlag_AddToCartAndShow = 2,
	}

	public enum EUserHasLicenseForAppResult
	{
		k_EUserHasLicenseResultHasLicense = 0,
		k_EUserHasLicenseResultDoesNotHaveLicense = 1,
		k_EUserHasLicenseResultNoAuth = 2,
	}
}
