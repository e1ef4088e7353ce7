/*
 * Event data from a file picker that carries the chosen file's bytes, name, path and a timestamp.
 */
using System;

namespace Common.Models
{
	public class FilePickerEventArgs : EventArgs
	{
		public byte[] FileByte { get; set; }

		public string FileName { get; set; }
		public string FilePath { get; set; }
		public DateTime DateModified { get; set; }

		/// <summary>
		/// The dateCreated argument is stored in DateModified.
		/// </summary>
		public FilePickerEventArgs(byte[] fileByte, string fileName, string filePath, DateTime dateCreated)
		{
			FileByte = fileByte;
			FileName = fileName;
			FilePath = filePath;
			DateModified = dateCreated;
		}
	}
}
