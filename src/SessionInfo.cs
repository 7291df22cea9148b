/*
 * Keeps process-wide client session state in static members: the TCP client and its two streams,
 * counters and request flags, connection settings, and two name lists of available and blocked
 * users. Each list is an array where null marks a free slot. Adds run a linear duplicate check and
 * then fill the first null slot, removes null out the matching slot, and lookups scan with
 * case-sensitive string equality.
 */
namespace LinkClient {
public class SessionInfo {
	static public frmPrivate[] PrivateForm = new frmPrivate[20];
	public static System.Net.Sockets.NetworkStream ReceiveStream = null;
	public static System.Net.Sockets.NetworkStream TransmitStream = null;
	public static System.Net.Sockets.TcpClient SocketClient = null;
	private static int iConnectionCount = 0;
	private static int iChangedNickname = 0;
	private static bool bSavedProfiles = false;
	private static bool bRequestedUserList = false;
	private static string[] sAvailableUsers = new string[20];
	private static string[] sBlockedUsers = new string[20];
	private static string sServerInfo;
	private static string sApplicationDataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\Link" + @"\";
	/// <summary>
	/// Both paths are built once when the type initializes, and the file path repeats the folder
	/// prefix, so a change to one must be matched in the other.
	/// </summary>
	private static string sProfileXMLFile = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\Link" + @"\" + @"Profiles.xml";
	private static string sHost;
	private static string sNickname;
	private static string sTempNick;
	private static string sSPassword;
	public static string GetProfileFile() {
		return sProfileXMLFile;
	}
	public static string GetProfileFolder() {
		return sApplicationDataFolder;
	}
	public static int ConnectionCount {
		get {
			return iConnectionCount;
		}
		set {
			iConnectionCount = value;
		}
	}
	public static int NumberOfChangedNicknames {
		get {
			return iChangedNickname;
		}
		set {
			iChangedNickname = value;
		}
	}
	public static bool SavedProfilesRequest {
		get {
			return bSavedProfiles;
		}
		set {
			bSavedProfiles = value;
		}
	}
	public static bool UserlistRequest {
		get {
			return bRequestedUserList;
		}
		set {
			bRequestedUserList = value;
		}
	}
	public static string Hostname {
		get {
			return sHost;
		}
		set {
			sHost = value;
		}
	}
	public static string Nickname {
		get {
			return sNickname;
		}
		set {
			sNickname = value;
		}
	}
	public static string TempNickname {
		get {
			return sTempNick;
		}
		set {
			sTempNick = value;
		}
	}
	public static string ServerPassword {
		get {
			return sSPassword;
		}
		set {
			sSPassword = value;
		}
	}
	public static string ServerInformation {
		get {
			return sServerInfo;
		}
		set {
			sServerInfo = value;
		}
	}
	public static void SetAvailableUsers(string[] users) {
		// Replaces the whole list: a fresh array of at least 20 slots, grown to hold a longer input.
		sAvailableUsers = new string[System.Math.Max(users.Length, 20)];
		// Slots past the input's length stay null and are free for AddAvailableUser; a null
		// argument throws on Length before anything is replaced.
		users.CopyTo(sAvailableUsers, 0);
	}
	public static bool IsUserBlocked(string user) {
		// Null slots are skipped rather than ending the scan, because removals leave holes
		// anywhere in the array.
		for (int intIndex = 0; intIndex <= sBlockedUsers.Length - 1; intIndex ++) {
			if (sBlockedUsers[intIndex] != null && sBlockedUsers[intIndex].Equals(user)) {
				return true;
			}
		}
		return false;
	}
	public static bool IsUserAvailable(string user) {
		for (int intIndex = 0; intIndex <= sAvailableUsers.Length - 1; intIndex ++) {
			if (sAvailableUsers[intIndex] != null && sAvailableUsers[intIndex].Equals(user)) {
				return true;
			}
		}
		return false;
	}
	public static void AddBlockedUser(string user) {
		bool bDidExist = false;
		// The first pass only detects a duplicate. The second fills the first hole, so with slot 1
		// freed and slots 0 and 2 in use, a new name lands in slot 1. When all 20 slots are taken,
		// the name is not stored and no error is raised.
		for (int intIndex = 0; intIndex <= sBlockedUsers.Length - 1; intIndex ++) {
			if (sBlockedUsers[intIndex] != null && sBlockedUsers[intIndex].Equals(user)) {
				bDidExist = true;
				break;
			}
		}
		if (bDidExist == false) {
			for (int intIndex = 0; intIndex <= sBlockedUsers.Length - 1; intIndex ++) {
				if (sBlockedUsers[intIndex] == null) {
					sBlockedUsers[intIndex] = user;
					return;
				}
			}
		}
	}
	public static void RemoveBlockedUser(string user) {
		for (int intIndex = 0; intIndex <= sBlockedUsers.Length - 1; intIndex ++) {
			if (sBlockedUsers[intIndex] != null && sBlockedUsers[intIndex].Equals(user)) {
				// Only the first match is cleared, which covers the whole list because
				// AddBlockedUser never stores the same name twice.
				sBlockedUsers[intIndex] = null;
				return;
			}
		}
	}
	public static void AddAvailableUser(string user) {
		bool bDidExist = false;
		for (int intIndex = 0; intIndex <= sAvailableUsers.Length - 1; intIndex ++) {
			if (sAvailableUsers[intIndex] != null && sAvailableUsers[intIndex].Equals(user)) {
				bDidExist = true;
				break;
			}
		}
		if (bDidExist == false) {
			// The array here may be longer than 20 if SetAvailableUsers grew it, so capacity
			// follows the current array length.
			for (int intIndex = 0; intIndex <= sAvailableUsers.Length - 1; intIndex ++) {
				if (sAvailableUsers[intIndex] == null) {
					sAvailableUsers[intIndex] = user;
					return;
				}
			}
		}
	}
	public static void ClearLists() {
		// Slots are nulled in place, so the array sizes stay as they are. Counters, flags,
		// settings and streams are left untouched.
		for (int intIndex = 0; intIndex <= sBlockedUsers.Length - 1; intIndex ++) {
			if (sBlockedUsers[intIndex] != null) {
				sBlockedUsers[intIndex] = null;
			}
		}
		for (int intIndex = 0; intIndex <= sAvailableUsers.Length - 1; intIndex ++) {
			if (sAvailableUsers[intIndex] != null) {
				sAvailableUsers[intIndex] = null;
			}
		}
	}
	/// <summary>
	/// Every member is static, so all instances share one session state.
	/// </summary>
	public SessionInfo() {}
}
}
