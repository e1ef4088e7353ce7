/*
 * Holds a file's bytes, name, path and creation time.
 */
using System;

namespace Common.Models
{
	public class FileData
	{
		public byte[] DataArray { get; set; }
		public string FileName { get; set; }
		public string FilePath { get; set; }
		public DateTime DateCreated { get; set; }
	}
}
