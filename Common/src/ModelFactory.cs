/*
 * Creates new SQLite models and LocalChange records stamped with the creating and updating user
 * and one shared UTC timestamp, plus a random negative ID by default. AppSettings must be set
 * before either method is called with the default user ID of -1, which falls back to the last
 * logged-in user.
 */
using System;
using Common.Models;

namespace Common
{
    public class ModelFactory : IModelFactory
    {
        protected Random Random { get; }
        public Common.Helpers.IAppSettings AppSettings { get; set; }

        public ModelFactory()
        {
            // Seeds from the current tick count cast to int, which drops the high bits.
            this.Random = new Random((int) DateTime.UtcNow.Ticks);
        }		

		public T CreateNew<T>(int currentUserId = -1, bool shouldUseNegativeId = true) where T : ISQLiteModel, new()
		{
			var timestamp = DateTime.UtcNow;
            if (currentUserId == -1)
                currentUserId = AppSettings.LastLoggedInUserId;

            var item = new T
            {
                CreatedUserId = currentUserId,
                CreatedDateTime = timestamp,
                LastUpdatedUserId = currentUserId,
                LastUpdatedDateTime = timestamp
            };

            // Next(int.MinValue, -100) excludes its upper bound, so IDs range from int.MinValue to
            // -101. When the flag is false, the Id that new T() set is kept.
            if (shouldUseNegativeId)
                item.Id = this.Random.Next(int.MinValue, -100);

            return item;
		}

		public LocalChange CreateNewLocalChange<T>(T model, 
			string propertyName, string oldValue, string newValue,
			int currentUserId = -1, 
			bool shouldUseNegativeId = true)
			where T : ISQLiteModel, new()
		{
			DateTime timestamp = DateTime.UtcNow;
			if (currentUserId == -1)
				currentUserId = AppSettings.LastLoggedInUserId;

			return new LocalChange(model, propertyName, oldValue, newValue)
			{
				CreatedUserId = currentUserId,
				CreatedDateTime = timestamp,
				LastUpdatedUserId = currentUserId,
				LastUpdatedDateTime = timestamp,
				Id = shouldUseNegativeId ? this.Random.Next(int.MinValue, -100) : 0
			}; 
		}
    }
}
