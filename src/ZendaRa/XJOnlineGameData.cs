using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using System;

namespace ZendaRa{
	/// <summary>
	/// Xj online game data.
	/// </summary>
	public abstract class XJOnlineGameData{
		private const string SAVE_GAME_NAME = "save_file_name";
		//服务器数据
		protected XJOnlineGameData serverGameData;

		//游戏数据更新模式
		protected XJOnlineGameDataUpdateMode mode;

		/// <summary>
		/// 存储服务器上用的meta数据
		/// </summary>
		ISavedGameMetadata gameMetaData;

		/// <summary>
		/// Time.realtimeSinceStartup when this run's playtime was last added to a save
		/// </summary>
		static float playtimeSavedAt;

		/// <summary>
		/// Raises the open local game data event.
		/// </summary>
		protected abstract void LoadLocalData();

		/// <summary>
		/// Raises the reolve conflict event.
		/// </summary>
		protected abstract bool NeedOverideLocalData(string json);

		/// <summary>
		/// Overides the local data.
		/// </summary>
		protected abstract void OverideLocalData();

		/// <summary>
		/// 开始检查是否需要更新游戏数据
		/// </summary>
		public void CheckForUpdate()
        {
            //打开服务器上的数据

			mode = XJOnlineGameDataUpdateMode.UPDATE;
			LoadLocalData();
            OpenSavedGame(SAVE_GAME_NAME);
            //比较逻辑数据
            //如果服务器数据大于本地数据则使用服务器数据，否则使用服务器保存本地数据
        }



		/// <summary>
		/// 使用本地数据覆盖服务器
		/// </summary>
		public void OverideServerGameData(bool clearData = false)
		{
			// The save's earlier total plus the time played in this run since the last save.
			TimeSpan playtime = gameMetaData.TotalTimePlayed + TimeSpan.FromSeconds(Time.realtimeSinceStartup - playtimeSavedAt);
			playtimeSavedAt = Time.realtimeSinceStartup;
			if (clearData) {
				Debug.Log ("ClearServerData");
				//清空服务器数据
				this.SaveGame(gameMetaData, System.Text.Encoding.UTF8.GetBytes(string.Empty), playtime);
			} else {
				string json = GetJson();
				Debug.Log ("OverideServerGameData:"+json);
				//发送保存请求
				this.SaveGame(gameMetaData, System.Text.Encoding.UTF8.GetBytes(json), playtime);
			}
		}

		/// <summary>
		/// Clears the server data.
		/// </summary>
		public void ClearServerData()
		{
			mode = XJOnlineGameDataUpdateMode.CLEAR_SERVER; 
			//打开服务器上保存的数据
			OpenSavedGame(SAVE_GAME_NAME);

		}

		/// <summary>
		/// 使用服务器数据覆盖本地
		/// </summary>
		public void OverideLocalGameData()
		{
			if (serverGameData != null) {
				serverGameData.OverideLocalData ();
			}
		}

		/// <summary>
		/// 打开服务器上存储的游戏数据
		/// </summary>
		/// <param name="filename">Filename.</param>
		private void OpenSavedGame (string filename) {
			PlayGamesPlatform platform = ((PlayGamesPlatform)Social.Active);
			
			// 云端存档冲突时使用游戏时长最长的存档
			platform.SavedGame.OpenWithAutomaticConflictResolution (filename, GooglePlayGames.BasicApi.DataSource.ReadCacheOrNetwork,
			                                                        ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpened);
		}

		/// <summary>
		/// 保存服务器游戏数据打开后的回调
		/// </summary>
		/// <param name="status">Status.</param>
		/// <param name="game">Game.</param>
		void OnSavedGameOpened (SavedGameRequestStatus status, ISavedGameMetadata game)
		{
			//记录meta数据
			this.gameMetaData = game;
			if (status == SavedGameRequestStatus.Success) {
				// handle reading or writing of saved game.
				this.LoadGameData (game);		
			} else {
				// handle error
				Debug.LogError("服务器数据打开错误："+status.ToString());
			}
		}
		
		/// <summary>
		/// 加载服务器游戏数据
		/// </summary>
		/// <param name="game">Game.</param>
		private void LoadGameData (ISavedGameMetadata game) {
			((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData (game, OnSavedGameDataRead);
		}
		
		/// <summary>
		/// Raises the saved game data read event.
		/// </summary>
		/// <param name="status">Status.</param>
		/// <param name="data">Data.</param>
		void OnSavedGameDataRead (SavedGameRequestStatus status, byte[] data) {
			if (status == SavedGameRequestStatus.Success) {
				string json = System.Text.Encoding.Default.GetString (data);
				if (mode == XJOnlineGameDataUpdateMode.UPDATE) {
					if (string.IsNullOrEmpty (json) || !NeedOverideLocalData (json)) {
						//使用本地数据覆盖服务器
						this.OverideServerGameData ();
					} else {
						//提示用户覆盖数据
						Singleton<XJEventManager>.Instance.PostNotification (XJEventType.GameDataNeedUpdate, this, EventArgs.Empty);
					}
				} else if (mode == XJOnlineGameDataUpdateMode.CLEAR_SERVER) {
					this.OverideServerGameData (true);
				}
			} else {
				// handle error
				Debug.LogError("读取数据错误："+status.ToString());
			}
		}
		
		/// <summary>
		/// 保存数据到服务器
		/// </summary>
		/// <param name="game">Game.</param>
		/// <param name="savedData">Saved data.</param>
		/// <param name="totalPlaytime">Total playtime.</param>
		void SaveGame (ISavedGameMetadata game, byte[] savedData, TimeSpan totalPlaytime) {
			SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
			builder = builder
				.WithUpdatedPlayedTime(totalPlaytime)
					.WithUpdatedDescription("Saved game at " + DateTime.Now);
			SavedGameMetadataUpdate updatedMetadata = builder.Build();
			((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, 
			                                                          updatedMetadata, 
			                                                          savedData, 
			                                                          OnSavedGameWritten);
		}
		
		/// <summary>
		/// 数据保存到服务器后的回调
		/// </summary>
		/// <param name="status">Status.</param>
		/// <param name="game">Game.</param>
		void OnSavedGameWritten (SavedGameRequestStatus status, ISavedGameMetadata game) {
			if (status == SavedGameRequestStatus.Success) {
				// handle reading or writing of saved game.
				Debug.LogError("数据写入服务器成功："+status.ToString());
			} else {
				// handle error
				Debug.LogError("读取数据错误："+status.ToString());
			}
		}

		/// <summary>
		/// 获取游戏数据序列化
		/// </summary>
		/// <returns>The json.</returns>
		public abstract string GetJson();
	}
}
