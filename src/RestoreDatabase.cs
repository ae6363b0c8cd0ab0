/*
 * Imports saved progress from a "gamedata.db" SQLite file in the persistent data path when one
 * exists. Weapon ownership and the current profile's fields are copied into GameData. The
 * connection is then closed and the file deleted, so the import happens once. Without the file,
 * Start does nothing.
 */
using UnityEngine;
using Mono.Data.Sqlite;
using System.Data;
using ZendaRa;

public class RestoreDatabase : MonoBehaviour
{
	void Start() 
	{
		string path = Application.persistentDataPath + "/gamedata.db";
		if(System.IO.File.Exists(path))
		{
			// The connection string points straight at the file path checked above.
			DbAccess db = new DbAccess("Data Source=" + path);
			using(SqliteDataReader readerWeapon = db.ReadFullTable("weapon",string.Empty))
			{
				while(readerWeapon.Read())
				{
					// Each weapon_id must already be a key in weaponDataDictionary, or the
					// assignment below throws.
					string weaponId = readerWeapon.GetString(readerWeapon.GetOrdinal("weapon_id"));
					// Any non-zero "own" value counts as owned.
					bool own = (readerWeapon.GetInt32(readerWeapon.GetOrdinal("own")) == 0) ? false : true;

					// set weapon own
					GameData.Instance.weaponDataDictionary[weaponId].Own = own;	
				}		
			}
			
			// get profile data
			ProfileData profile = GameData.Instance.profileData;
			// The filter restricts the read to the current profile id. With several matching rows
			// the last one wins, and with none the profile keeps its values.
			using(SqliteDataReader readerProfile = db.ReadFullTable("profile"," where id=" + profile.id))
			{
				while( readerProfile.Read() )
				{
					profile.Coin = readerProfile.GetInt32(readerProfile.GetOrdinal("coin"));
					profile.VideoCoin = readerProfile.GetInt32(readerProfile.GetOrdinal("video_coin"));
					profile.CurrWeaponId = readerProfile.GetString(readerProfile.GetOrdinal("curr_weapon_id"));
					profile.PracticeMaxMark = readerProfile.GetInt32(readerProfile.GetOrdinal("practice_max_mark"));
					profile.IsUnlockSurvival = readerProfile.GetInt32(readerProfile.GetOrdinal("is_unlock_survival"));
					profile.IsUnlockBoss = readerProfile.GetInt32(readerProfile.GetOrdinal("is_unlock_boss"));
					profile.IsUnlockEndless = readerProfile.GetInt32(readerProfile.GetOrdinal("is_unlock_endless"));
					profile.CurrSurvivalProcess = readerProfile.GetInt32(readerProfile.GetOrdinal("curr_survival_process"));
					profile.CurrBossProcess = readerProfile.GetInt32(readerProfile.GetOrdinal("curr_boss_process"));
					profile.EndlessKillCount = readerProfile.GetInt32(readerProfile.GetOrdinal("endless_kill_count"));					
					//notice read profile.BuyADS
					profile.BuyADS = readerProfile.GetInt32(readerProfile.GetOrdinal("buy_ads"));					
				}
			}			
			// Closed before the delete so the open connection does not hold the file.
			db.CloseSqlConnection();
			// Deleting the file after the import keeps later launches from importing again over
			// newer progress.
			System.IO.File.Delete(path);
		}
	}
}
