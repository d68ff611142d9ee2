// Stands in for the Unity engine's asset types: UnityEngine.TextAsset (text read from src/Resources),
// Texture2D (a plain size, blank pixels: ReadPixels reads nothing, EncodeToPNG writes a real PNG of
// the blank pixels, LoadImage reads the size from a PNG header), Sprite and AudioClip (blank
// placeholders: the art and sounds are not here).
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine {
	public class TextAsset : Object {
		internal TextAsset(string text) {
			this.text = text;
		}

		public string text { get; }
	}

	public class Texture : Object {
		public int width { get; set; }
	}

	public sealed class Texture2D : Texture {
		int heightValue;

		public Texture2D(int width, int height) {
			Resize(width, height);
		}

		public void Resize(int width, int height) {
			this.width = width;
			heightValue = height;
		}

		public void Apply() {
		}

		// There is no screen to read: the pixels stay blank.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) {
		}

		// An 8-bit RGBA PNG of the (blank, transparent) pixels.
		public byte[] EncodeToPNG() {
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal)) {
				z.Write(new byte[heightValue * (width * 4 + 1)]);
			}
			byte[] header = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(header, width);
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), heightValue);
			header[8] = 8;
			header[9] = 6;
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", pixels.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		// Takes the size from the PNG header; the pixels stay blank.
		public void LoadImage(byte[] data) {
			Resize(BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20)));
		}

		// Length, type, data and the CRC-32 of type and data.
		static void WriteChunk(Stream s, string type, byte[] data) {
			byte[] chunk = new byte[data.Length + 12];
			BinaryPrimitives.WriteInt32BigEndian(chunk, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
			data.CopyTo(chunk, 8);
			uint crc = 0xFFFFFFFFu;
			for (int i = 4; i < data.Length + 8; i++) {
				crc ^= chunk[i];
				for (int k = 0; k < 8; k++) {
					crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
				}
			}
			BinaryPrimitives.WriteUInt32BigEndian(chunk.AsSpan(data.Length + 8), ~crc);
			s.Write(chunk);
		}
	}

	public sealed class Sprite : Object {
	}

	public sealed class AudioClip : Object {
	}
}
