// Stand-in for Google Play Games saved games (GooglePlayGames.BasicApi.SavedGame): each save is a file under persistentDataPath.
using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Only three statuses exist in this stub; the plugin's SavedGameRequestStatus also has
    /// TimeoutError (-1) and InternalError (-2).
    /// </summary>
    public enum SavedGameRequestStatus
    {
        Success = 1,
        AuthenticationError = -3,
        BadInputError = -4
    }

    /// <summary>
    /// This stub has a single strategy; the plugin also offers others, such as UseOriginal,
    /// UseUnmerged and UseMostRecentlySaved.
    /// </summary>
    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }

    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }
        string Filename { get; }
        string Description { get; }
        TimeSpan TotalTimePlayed { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        internal string description;
        internal TimeSpan? playedTime;

        /// <summary>
        /// This builder has no cover-image setter, unlike the plugin's, which has
        /// WithUpdatedPngCoverImage.
        /// </summary>
        public struct Builder
        {
            string description;
            TimeSpan? playedTime;

            public Builder WithUpdatedDescription(string description)
            {
                this.description = description;
                return this;
            }

            public Builder WithUpdatedPlayedTime(TimeSpan playedTime)
            {
                this.playedTime = playedTime;
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate { description = description, playedTime = playedTime };
            }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    // Kept beside the data as <name>.json; IsOpen is the handle's state, not stored.
    class SavedGameMetadata : ISavedGameMetadata
    {
        [JsonIgnore] public bool IsOpen { get; set; }
        public string Filename { get; set; }
        public string Description { get; set; }
        public TimeSpan TotalTimePlayed { get; set; }
    }

    // One local device store; with one player there is never a conflict to resolve.
    class SavedGameClient : ISavedGameClient
    {
        readonly PlayGamesLocalUser user;

        internal SavedGameClient(PlayGamesLocalUser user)
        {
            this.user = user;
        }

        static string PathOf(string filename, string extension)
        {
            string dir = Path.Combine(Application.persistentDataPath, "playgames_saves");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, filename + extension);
        }

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!user.authenticated)
            {
                NextFrame.Run(() => callback(SavedGameRequestStatus.AuthenticationError, null));
                return;
            }
            // The data source and the resolution strategy are ignored here, while the plugin uses
            // them to choose where to read from and how to settle conflicts.
            string metaFile = PathOf(filename, ".json");
            SavedGameMetadata meta = File.Exists(metaFile)
                ? JsonConvert.DeserializeObject<SavedGameMetadata>(File.ReadAllText(metaFile))
                : new SavedGameMetadata { Filename = filename, Description = "" };
            meta.IsOpen = true;
            NextFrame.Run(() => callback(SavedGameRequestStatus.Success, meta));
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            if (metadata == null || !metadata.IsOpen)
            {
                NextFrame.Run(() => completedCallback(SavedGameRequestStatus.BadInputError, null));
                return;
            }
            string dataFile = PathOf(metadata.Filename, ".bin");
            byte[] data = File.Exists(dataFile) ? File.ReadAllBytes(dataFile) : new byte[0];
            NextFrame.Run(() => completedCallback(SavedGameRequestStatus.Success, data));
        }

        // Writes the data and the updated metadata; the open handle is used up.
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (metadata == null || !metadata.IsOpen)
            {
                NextFrame.Run(() => callback(SavedGameRequestStatus.BadInputError, null));
                return;
            }
            SavedGameMetadata meta = new SavedGameMetadata
            {
                Filename = metadata.Filename,
                Description = updateForMetadata.description ?? metadata.Description,
                TotalTimePlayed = updateForMetadata.playedTime ?? metadata.TotalTimePlayed
            };
            ((SavedGameMetadata)metadata).IsOpen = false;
            File.WriteAllBytes(PathOf(meta.Filename, ".bin"), updatedBinaryData);
            File.WriteAllText(PathOf(meta.Filename, ".json"), JsonConvert.SerializeObject(meta));
            NextFrame.Run(() => callback(SavedGameRequestStatus.Success, meta));
        }
    }
}
