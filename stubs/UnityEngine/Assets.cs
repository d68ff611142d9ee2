// Stands in for the Unity engine's asset types: UnityEngine.TextAsset (text read from
// src/Resources), Texture and Texture2D (a plain size, blank pixels: ReadPixels reads nothing,
// EncodeToPNG writes a real PNG of the blank pixels, LoadImage reads the size from a PNG header),
// Sprite, AudioClip and Font (blank placeholders: the art, sounds and fonts are not here).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine {
	public class TextAsset : Object {
		string textValue = "";

		public TextAsset() {
		}

		internal TextAsset(string text) {
			textValue = text;
		}

		public string text { get { return textValue; } }

		public override string ToString() {
			return textValue;
		}
	}

	public class Texture : Object {
		int widthValue;
		int heightValue;

		public virtual int width {
			get { return widthValue; }
			set { widthValue = value; }
		}

		public virtual int height {
			get { return heightValue; }
			set { heightValue = value; }
		}
	}

	public sealed class Texture2D : Texture {
		// A blank placeholder (Resources.Load, prefab placeholders).
		internal Texture2D() : this(2, 2) {
		}

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}

		public bool Resize(int width, int height) {
			this.width = width;
			this.height = height;
			return true;
		}

		public void Apply() {
		}

		// There is no screen to read: the pixels stay blank.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) {
		}

		// An 8-bit RGBA PNG of the (blank, transparent) pixels.
		public byte[] EncodeToPNG() {
			int w = width;
			int h = height;
			byte[] raw = new byte[h * (w * 4 + 1)];
			byte[] compressed;
			using (MemoryStream ms = new MemoryStream()) {
				using (ZLibStream z = new ZLibStream(ms, CompressionLevel.Optimal, true)) {
					z.Write(raw, 0, raw.Length);
				}
				compressed = ms.ToArray();
			}
			using (MemoryStream png = new MemoryStream()) {
				png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
				byte[] header = new byte[13];
				WriteBigEndian(header, 0, (uint)w);
				WriteBigEndian(header, 4, (uint)h);
				header[8] = 8;
				header[9] = 6;
				WriteChunk(png, "IHDR", header);
				WriteChunk(png, "IDAT", compressed);
				WriteChunk(png, "IEND", new byte[0]);
				return png.ToArray();
			}
		}

		// Takes the size from the PNG header; the pixels stay blank.
		public bool LoadImage(byte[] data) {
			if (data == null || data.Length < 24 || data[0] != 137 || data[1] != 80 || data[2] != 78 || data[3] != 71) {
				return false;
			}
			width = (int)ReadBigEndian(data, 16);
			height = (int)ReadBigEndian(data, 20);
			return true;
		}

		static void WriteChunk(Stream s, string type, byte[] data) {
			byte[] length = new byte[4];
			WriteBigEndian(length, 0, (uint)data.Length);
			s.Write(length, 0, 4);
			byte[] typeAndData = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) {
				typeAndData[i] = (byte)type[i];
			}
			Array.Copy(data, 0, typeAndData, 4, data.Length);
			s.Write(typeAndData, 0, typeAndData.Length);
			byte[] crc = new byte[4];
			WriteBigEndian(crc, 0, Crc32(typeAndData));
			s.Write(crc, 0, 4);
		}

		static uint Crc32(byte[] bytes) {
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in bytes) {
				crc ^= b;
				for (int k = 0; k < 8; k++) {
					crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
				}
			}
			return crc ^ 0xFFFFFFFFu;
		}

		static void WriteBigEndian(byte[] buffer, int offset, uint value) {
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		static uint ReadBigEndian(byte[] buffer, int offset) {
			return ((uint)buffer[offset] << 24) | ((uint)buffer[offset + 1] << 16) | ((uint)buffer[offset + 2] << 8) | buffer[offset + 3];
		}
	}

	public sealed class Sprite : Object {
		internal Sprite() {
		}
	}

	public sealed class AudioClip : Object {
		internal AudioClip() {
		}
	}

	public sealed class Font : Object {
		internal Font() {
		}
	}
}
