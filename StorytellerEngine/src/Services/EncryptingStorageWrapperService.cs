/*
 * Wraps another storage service and XORs file contents with a repeating byte key on load and save,
 * while listing, existence checks and removal pass straight through. XOR with the same key undoes
 * itself, so data saved here loads back unchanged.
 */
using System;
using System.Text;

namespace StorytellerEngine.Services
{
	public class EncryptingStorageWrapperService : IStorageService
	{
		private static readonly byte[] xordata = Encoding.ASCII.GetBytes("XOR_KEY_PLACEHOLDER");
		private readonly IStorageService wrappedService;

		public EncryptingStorageWrapperService(IStorageService serviceToWrap) {
			wrappedService = serviceToWrap;
		}

		public string[] GetFiles(string pattern) => wrappedService.GetFiles(pattern);

		public byte[] LoadFile(string filename)
		{
			var data = wrappedService.LoadFile(filename);
			for (var i=0;i<data.Length;i++) {
				data[i] ^= xordata[i % xordata.Length];
			}
			return data;
		}

		public void SaveFile(string filename, byte[] data)
		{
			// Works on a copy so the caller's array keeps its plain bytes; LoadFile instead
			// changes the array the wrapped service returned.
			var outData = new byte[data.Length];
			Array.Copy(data, 0, outData, 0, data.Length);
			for (var i=0; i<outData.Length; i++)
			{
				outData[i] ^= xordata[i % xordata.Length];
			}
			wrappedService.SaveFile(filename, outData);
		}

		public bool Exists(string filename) => wrappedService.Exists(filename);

		public void RemoveFile(string filename) => wrappedService.RemoveFile(filename);
	}
}
