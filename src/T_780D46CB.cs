/*
 * Holds one user record: the Steam persona name, a signed-in flag, and a friends list of Steam ID
 * strings read through Steamworks when the platform layer reports it is initialized. Both
 * CreateFromCurrentUser overloads read the name live and mark the user signed in, fall back to
 * fixed text when the platform layer is not initialized, and leave an empty unsigned record on an
 * exception. CreateFriendsList rebuilds the list and starts friends analytics only when the set of
 * IDs differs from before. Equals treats two records as the same user when the signed-in flag and
 * the name match.
 */
using System;
using System.Collections.Generic;
using _1A25B0A83;

public class T_780D46CB
{
	public T_780D46CB()
	{
		m_friendsList = new List<string>();
		m_abstractedUserName = string.Empty;
		m_isSignedIn = false;
		m_hasFriends = false;
	}

	public void CreateFromCurrentUser()
	{
		try
		{
			if (T_BED54664.Initialized)
			{
				m_abstractedUserName = Steamworks.SteamFriends.GetPersonaName();
			}
			else
			{
				m_abstractedUserName = "Steam User Could Not Be Retrieved";
			}
			m_isSignedIn = true;
		}
		catch (Exception ex)
		{
			T_EF48DC26.ErrorMsg("CurrentUserData.CreateFromCurrentUser(): Could not create from user data: " + ex.Message);
			T_EF48DC26.ErrorMsg(ex.StackTrace);
			m_isSignedIn = false;
			m_abstractedUserName = string.Empty;
		}
	}

	/// <summary>
	/// The argument is only checked for null, which marks this record unsigned and leaves the name
	/// unchanged; otherwise the name is read live like the other overload, with different fallback
	/// text.
	/// </summary>
	public void CreateFromCurrentUser(T_780D46CB user)
	{
		if (user == null)
		{
			m_isSignedIn = false;
			return;
		}
		try
		{
			if (T_BED54664.Initialized)
			{
				m_abstractedUserName = Steamworks.SteamFriends.GetPersonaName();
			}
			else
			{
				m_abstractedUserName = "User Name";
			}
			m_isSignedIn = true;
		}
		catch (Exception ex)
		{
			T_EF48DC26.ErrorMsg("CurrentUserData.CreateFromCurrentUser(user): Could not create from user data: " + ex.Message);
			T_EF48DC26.ErrorMsg(ex.StackTrace);
			m_isSignedIn = false;
			m_abstractedUserName = string.Empty;
		}
	}

	public void CreateFriendsList()
	{
		// A copy of the old list is taken before clearing so the change check below can compare
		// against it.
		List<string> list = new List<string>(m_friendsList);
		try
		{
			m_friendsList.Clear();
			m_hasFriends = false;
			if (T_BED54664.Initialized)
			{
				try
				{
					int friendCount = Steamworks.SteamFriends.GetFriendCount(Steamworks.EFriendFlags.k_EFriendFlagAll);
					for (int i = 0; i < friendCount; i++)
					{
						Steamworks.CSteamID friendByIndex = Steamworks.SteamFriends.GetFriendByIndex(i, Steamworks.EFriendFlags.k_EFriendFlagAll);
						if (friendByIndex.IsValid())
						{
							m_friendsList.Add(friendByIndex.m_SteamID.ToString());
							UnityEngine.Debug.Log(string.Format("Steam Friend: {0} - ID: {1}", friendByIndex.m_SteamID, friendByIndex.GetAccountID()));
						}
					}
					// Set after the fetch completes without an exception, even when zero friends
					// were found.
					m_hasFriends = true;
				}
				catch (Exception ex)
				{
					T_EF48DC26.ErrorMsg("IdolCurrentData.CreateFriendsList: PC Could not get friends list due to an exception: " + ex.Message);
					T_EF48DC26.ErrorMsg(ex.StackTrace);
				}
			}
		}
		catch (Exception ex2)
		{
			T_EF48DC26.ErrorMsg("IdolCurrentUserData.CreateFriendsList: Failed to create Friends list for User, an exception was thrown: " + ex2.Message);
			T_EF48DC26.ErrorMsg(ex2.StackTrace);
		}
		if (m_hasFriends && OSuite.OnlineSuite.Instance.IsInitialized())
		{
			bool flag = false;
			// The lists count as unchanged when they are the same length and every new ID is in
			// the old list; for example, {A,B} then {B,A} is unchanged, while {A,B} then {A,C}
			// starts analytics.
			if (m_friendsList != null && list != null && m_friendsList.Count == list.Count)
			{
				for (int j = 0; j < m_friendsList.Count; j++)
				{
					if (!list.Contains(m_friendsList[j]))
					{
						flag = true;
						break;
					}
				}
			}
			else
			{
				flag = true;
			}
			if (flag)
			{
				AnalyticsOnlineSuite.InitPlayerFriends();
			}
		}
	}

	public bool CheckAgainstActive()
	{
		return true;
	}

	/// <summary>
	/// Returns false for null input or a different runtime type, then requires matching signed-in
	/// flags and names. If both names are null, the call below throws and the catch returns false.
	/// </summary>
	public override bool Equals(object obj)
	{
		try
		{
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}
			T_780D46CB t_780D46CB = obj as T_780D46CB;
			if (t_780D46CB == null)
			{
				return false;
			}
			bool flag = true;
			flag = flag && t_780D46CB.m_isSignedIn == m_isSignedIn;
			if (!flag)
			{
				return flag;
			}
			if ((t_780D46CB.m_abstractedUserName == null && m_abstractedUserName != null) || (t_780D46CB.m_abstractedUserName != null && m_abstractedUserName == null))
			{
				return false;
			}
			else
			{
				flag = flag && t_780D46CB.m_abstractedUserName.Equals(m_abstractedUserName);
				if (!flag)
				{
					return flag;
				}
				return flag;
			}
		}
		catch (Exception)
		{
			return false;
		}
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	public bool m_isSignedIn;
	public bool m_hasFriends;
	public List<string> m_friendsList;
	/// <summary>
	/// The constructor replaces this initial value with an empty string.
	/// </summary>
	public string m_abstractedUserName = "No Profile Actions Done Yet!";
}
