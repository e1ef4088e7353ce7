/*
 * Contract handing out sqlite-net connections of four kinds, each for a filename. Initialize
 * accepts either a special folder or an explicit default path.
 */
using SQLite;
using System;

namespace Common
{
	public interface ISQLiteConnectionService
	{
		string DefaultPath { get; }
		Environment.SpecialFolder FolderIdentifier { get; }

		SQLiteConnectionString GetConnectionString(string filename);
		SQLiteConnection GetConnection(string filename);
		SQLiteConnectionWithLock GetConnectionWithLock(string filename);
		SQLiteAsyncConnection GetAsyncConnection(string filename);

		void Initialize(Environment.SpecialFolder specialFolder);
		void Initialize(string defaultPath);
	}
}
