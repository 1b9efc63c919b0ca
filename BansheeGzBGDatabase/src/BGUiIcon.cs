/*
 * Lazily builds textures for the built-in icons from one Deflate-compressed byte array shared by
 * all icons. Data must be set first. The first Texture read decompresses the whole array once into
 * a static cache. Each icon then copies its own byte slice into a new RGBA32 texture, which it
 * keeps for later reads.
 */
using System;
using System.IO;
using System.IO.Compression;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
	public class BGUiIcon
	{
		private readonly int offset;

		private readonly int length;

		private readonly int width;

		private readonly int height;

		private Texture2D texture;

		public int Offset
		{
			get { return offset; }
		}

		public int Length
		{
			get { return length; }
		}

		/// <summary>
		/// Set through Data; UnzippedData throws if it is still null at first use.
		/// </summary>
		private static byte[] data;

		private static byte[] unzippedData;

		public Texture2D Texture
		{
			get
			{
				if (texture != null) return texture;

				var unzipped = UnzippedData;
				if (unzipped == null) throw new Exception("Can not access data stream to load resource: stream is null");

				// Bounds check before the copy: offset 139760 with length 224 needs at least
				// 139984 decompressed bytes.
				if (unzipped.Length < Offset + Length) throw new Exception("Can not read resource from stream: not enough data: " + unzipped.Length + "<" + (Offset + Length));

				// RGBA32 uses 4 bytes per pixel, so Length has to equal width × height × 4 for
				// LoadRawTextureData to accept it.
				texture = new Texture2D(width, height, TextureFormat.RGBA32, false);

				var bytes = new byte[Length];
				Buffer.BlockCopy(unzipped, Offset, bytes, 0, Length);

				texture.LoadRawTextureData(bytes);
				texture.Apply();
				// Keeps the cached texture alive across scene loads (play mode only: the engine refuses
				// DontDestroyOnLoad outside it) and unused-asset unloading.
				// Otherwise the cached reference would point to a destroyed object.
				if (Application.isPlaying) UnityEngine.Object.DontDestroyOnLoad(texture);
				texture.hideFlags = HideFlags.DontUnloadUnusedAsset;

				return texture;
			}
		}

		public BGUiIcon(int offset, int length)
		{
			this.offset = offset;
			this.length = length;
		}

		public BGUiIcon(int offset, int length, int width, int height) : this(offset, length)
		{
			this.width = width;
			this.height = height;
		}

		public static byte[] Data
		{
			set { data = value; }
			private get { return data; }
		}

		private static byte[] UnzippedData
		{
			get
			{
				if (unzippedData != null) return unzippedData;

				if (data == null) throw new Exception("Resources was not set!");

				unzippedData = Unzip(data);

				return unzippedData;
			}
		}

		public static byte[] Unzip(byte[] input)
		{
			// The input is read as raw Deflate data, without a gzip or zlib header, as
			// DeflateStream expects.
			using (var inputDeflate = new DeflateStream(new MemoryStream(input), CompressionMode.Decompress))
			using (var output = new MemoryStream())
			{
				CopyTo(inputDeflate, output);
				return output.ToArray();
			}
		}

		public static void CopyTo(Stream input, Stream output)
		{
			var buffer = new byte[65536];
			int count;
			// Copies in 64 KB chunks until Read returns 0 at the end of the stream.
			while ((count = input.Read(buffer, 0, buffer.Length)) > 0)
			{
				output.Write(buffer, 0, count);
			}
		}
	}
}
