/*
 * Packs animation data into a byte buffer and reads it back. An AEData header of counts and size
 * comes first, followed by spriteNum sprite records. Each sprite record is a fixed header plus
 * frameNum 65-byte frame records. Every Deserialize takes the shared byte array and a position
 * passed by ref, reads its fields in the order Serialize wrote them, and advances the position so
 * the next record starts where this one ended. Tween blends two frame records for playback between
 * keyed frames.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace prironor.ae
{
	[Serializable]
	public struct AEFrameData
	{
		/// <summary>
		/// Matches the bytes Serialize writes: seven four-byte values (two ints, rotation, and the
		/// four floats of color), three Vector3 of three floats (36), and one bool byte, giving 28
		/// + 36 + 1 = 65.
		/// </summary>
		public const int DATA_SIZE = 4*7 + 3*4*3 + 1;	// = 65
		public int		frameIdx;
		public int		index;
		public Vector3	position;
		public Vector3	anchor;
		public Vector3	scale;
		public float	rotation;
		public Color	color;
		public bool		enabled;

		/// <summary>
		/// A negative frameIdx marks a record as not valid; zero and above count as valid.
		/// </summary>
		public bool IsValid
		{
			get
			{
				if (frameIdx < 0)
				{
					return false;
				}
				return true;
			}
		}

		public byte[] Serialize()
		{		
			List<byte> rtn = new List<byte>();
			rtn.AddRange(BitConverter.GetBytes(frameIdx));
			rtn.AddRange(BitConverter.GetBytes(index));
			rtn.AddRange(BelvevexBitConverter.GetBytes(position));
			rtn.AddRange(BelvevexBitConverter.GetBytes(anchor));
			rtn.AddRange(BelvevexBitConverter.GetBytes(scale));
			rtn.AddRange(BitConverter.GetBytes(rotation));
			rtn.AddRange(BelvevexBitConverter.GetBytes(color));
			rtn.AddRange(BitConverter.GetBytes(enabled));

			return rtn.ToArray();
		}

		/// <summary>
		/// Reads the 65-byte record at pos and leaves pos just past it; the increments must stay in
		/// step with the field order in Serialize, or every later record in the same buffer is read
		/// from the wrong offset.
		/// </summary>
		public static AEFrameData Deserialize(byte[] bytes, ref int pos)
		{
			AEFrameData rtn = new AEFrameData();
			rtn.frameIdx = BitConverter.ToInt32(bytes, pos);
			pos += 4;
			rtn.index = BitConverter.ToInt32(bytes, pos);
			pos += 4;
			rtn.position = BelvevexBitConverter.ToVec3(bytes, pos);
			pos += 3*4;
			rtn.anchor = BelvevexBitConverter.ToVec3(bytes, pos);
			pos += 3*4;
			rtn.scale = BelvevexBitConverter.ToVec3(bytes, pos);
			pos += 3*4;
			rtn.rotation = BitConverter.ToSingle(bytes, pos);
			pos += 4;
			rtn.color = BelvevexBitConverter.ToColor(bytes, pos);
			pos += 4*4;
			rtn.enabled = BitConverter.ToBoolean(bytes, pos);
			pos += 1;
			return rtn;
		}

		/// <summary>
		/// Writes the blend into frameData, overwriting all eight of its fields, and returns that
		/// same value. Continuous fields are interpolated with the clamped tween. The discrete
		/// fields frameIdx, index and enabled are copied whole from whichever input the tween
		/// rounds to. Example: 0.3 rounds to 0, so they come from data1; 0.7 rounds to 1, so they
		/// come from data2; values outside 0..1 are clamped first.
		/// </summary>
		public static AEFrameData Tween(AEFrameData data1, AEFrameData data2, float tween, ref AEFrameData frameData)
		{
			tween = Mathf.Clamp(tween, 0, 1);

			AEFrameData result = data1;
			// Exactly 0.5 rounds to the even integer 0, so the midpoint still takes data1's
			// discrete fields.
			if (Mathf.RoundToInt(tween) == 1) {
				result = data2;
			}

			frameData.frameIdx = result.frameIdx;
			frameData.position = Vector2.Lerp(data1.position, data2.position, tween);
			frameData.anchor = Vector2.Lerp(data1.anchor, data2.anchor, tween);
			frameData.enabled = result.enabled;
			frameData.rotation = Mathf.Lerp(data1.rotation, data2.rotation, tween);
			frameData.scale = Vector2.Lerp(data1.scale, data2.scale, tween);
			frameData.color = BelvevexColor.Lerp(data1.color, data2.color, tween);
			frameData.index = result.index;

			return frameData;
		}
	}

	/// <summary>
	/// Shares AESpriteData's byte layout but keeps no source or label text, so it can be read
	/// without decoding strings; mode and matte are neither written nor read by either struct's
	/// byte methods.
	/// </summary>
	public struct AESpriteDataSimple
	{
		public const int SOURCE_BYTE_SIZE = 50;
		public const int LABEL_BYTE_SIZE = 50;
		public const int DATA_SIZE = 64;

		public int index;
		public int frameNum;
		public int parent;
		public short width;
		public short height;
		public int maxIndex;
		public int mode;
		public int matte;
		public AEFrameData[] frameData;

		public Vector2 Size
		{
			get
			{
				return new Vector2(width, height);
			}
		}

		public byte[] Serialize()
		{		
			List<byte> rtn = new List<byte>();
			rtn.AddRange(BitConverter.GetBytes(index));
			rtn.AddRange(BitConverter.GetBytes(frameNum));
			rtn.AddRange(BitConverter.GetBytes(parent));
			rtn.AddRange(BitConverter.GetBytes(width));
			rtn.AddRange(BitConverter.GetBytes(height));
			// Writes 100 zero bytes where AESpriteData writes the source and label text, so both
			// layouts have the same size and either reader can walk the other's output.
			rtn.AddRange(new byte[SOURCE_BYTE_SIZE + LABEL_BYTE_SIZE]);
			rtn.AddRange(BitConverter.GetBytes(maxIndex));
			
			// The frame count written here is frameData.Length, while Deserialize reads frameNum
			// frames, so the two must agree for a round trip.
			for (int i = 0; i < frameData.Length; ++i)
			{
				rtn.AddRange(frameData[i].Serialize());
			}
			return rtn.ToArray();
		}

		public static AESpriteDataSimple Deserialize(byte[] bytes, ref int pos)
		{
			AESpriteDataSimple rtn = new AESpriteDataSimple();
			rtn.index			= BitConverter.ToInt32(bytes, pos);
			pos += 4;
			rtn.frameNum		= BitConverter.ToInt32(bytes, pos);
			pos += 4;
			rtn.parent			= BitConverter.ToInt32(bytes, pos);
			pos += 4;
			rtn.width			= BitConverter.ToInt16(bytes, pos);
			pos += 2;
			rtn.height			= BitConverter.ToInt16(bytes, pos);
			pos += 2;
			// Skips the source and label bytes without reading them.
			pos += SOURCE_BYTE_SIZE;
			pos += LABEL_BYTE_SIZE;
			rtn.maxIndex		= BitConverter.ToInt32(bytes, pos);
			pos += 4;

			rtn.frameData = new AEFrameData[rtn.frameNum];
			for (int i=0; i<rtn.frameNum; ++i) {
				rtn.frameData[i] = AEFrameData.Deserialize(bytes, ref pos);
			}
			return rtn;
		}
	}

	[Serializable]
	public struct AESpriteData
	{
		public const int SOURCE_BYTE_SIZE = 50;
		public const int LABEL_BYTE_SIZE = 50;
		public const int DATA_SIZE = 64;

		public int		index;
		public int		frameNum, parent;
		public short	width, height;
		public string	source;
		public string	label;
		public int		maxIndex;
		public int		mode;		// layerMode
		public int		matte;		// trkMatte
		public AEFrameData[] frameData;

		public Vector2	Size
		{
			get {
				return new Vector2(width, height);
			}
		}
		
		public byte[] Serialize()
		{		
			List<byte>		rtn = new List<byte>();
			rtn.AddRange(BitConverter.GetBytes(index));
			rtn.AddRange(BitConverter.GetBytes(frameNum));
			rtn.AddRange(BitConverter.GetBytes(parent));
			rtn.AddRange(BitConverter.GetBytes(width));
			rtn.AddRange(BitConverter.GetBytes(height));
			// The reader skips exactly 50 bytes for each string, so these calls must yield that
			// many bytes for the header to stay 120 bytes (4+4+4+2+2+50+50+4) and the frames after
			// it to line up.
			rtn.AddRange(BelvevexBitConverter.GetBytes(source, SOURCE_BYTE_SIZE));
			rtn.AddRange(BelvevexBitConverter.GetBytes(label, LABEL_BYTE_SIZE));
			rtn.AddRange(BitConverter.GetBytes(maxIndex));

			for (int i = 0; i < frameData.Length; ++i)
			{
				rtn.AddRange(frameData[i].Serialize());
			}
			return rtn.ToArray();
		}
		
		public static AESpriteData Deserialize(byte[] bytes, ref int pos)
		{
			AESpriteData rtn = new AESpriteData();
			rtn.index			= BitConverter.ToInt32(bytes, pos);
			pos += 4;
			rtn.frameNum		= BitConverter.ToInt32(bytes, pos);
			pos += 4;
			rtn.parent			= BitConverter.ToInt32(bytes, pos);
			pos += 4;
			rtn.width			= BitConverter.ToInt16(bytes, pos);
			pos += 2;
			rtn.height			= BitConverter.ToInt16(bytes, pos);
			pos += 2;

			// currently not used at runtime
			if (!Application.isPlaying) { rtn.source		= BelvevexBitConverter.ToString(bytes, pos, SOURCE_BYTE_SIZE); }
			// pos moves past the field whether or not the text was read, so play mode and the
			// editor parse the same offsets.
			pos += SOURCE_BYTE_SIZE;
			if (!Application.isPlaying) { rtn.label			= BelvevexBitConverter.ToString(bytes, pos, LABEL_BYTE_SIZE); }
			pos += LABEL_BYTE_SIZE;
			rtn.maxIndex		= BitConverter.ToInt32(bytes, pos);
			pos += 4;
			
			rtn.frameData = new AEFrameData[rtn.frameNum];
			for (int i=0; i<rtn.frameNum; ++i) {
				rtn.frameData[i] = AEFrameData.Deserialize(bytes, ref pos);
			}
			return rtn;
		}
	}
	
	[Serializable]
	public struct AEData
	{
		public int				frameNum;
		public int				frameRate;
		public int				spriteNum;
		public short			width, height;
		public AESpriteData[]	spriteData;
		public AESpriteDataSimple[] spriteDataSimple;
		
		/// <summary>
		/// Writes only spriteData, never spriteDataSimple, and spriteData must hold at least
		/// spriteNum entries.
		/// </summary>
		public byte[] Serialize()
		{
			List<byte> rtn = new List<byte>();
			rtn.AddRange(BitConverter.GetBytes(frameNum));
			rtn.AddRange(BitConverter.GetBytes(frameRate));
			rtn.AddRange(BitConverter.GetBytes(spriteNum));
			rtn.AddRange(BitConverter.GetBytes(width));
			rtn.AddRange(BitConverter.GetBytes(height));
			
			for (int i = 0; i < spriteNum; ++i)
			{
				rtn.AddRange(spriteData[i].Serialize());
			}
			return rtn.ToArray();
		}
		
		/// <summary>
		/// Starts at offset 0 and reads the 16-byte header (three ints, two shorts), then spriteNum
		/// sprite records. The simple flag chooses which array is filled; the other stays null.
		/// </summary>
		public static AEData Deserialize(byte[] bytes, bool simple = false)
		{
			AEData rtn = new AEData();
			int pos = 0;
			rtn.frameNum	= BitConverter.ToInt32(bytes, pos);
			pos += 4;
			rtn.frameRate	= BitConverter.ToInt32(bytes, pos);
			pos += 4;
			rtn.spriteNum	= BitConverter.ToInt32(bytes, pos);
			pos += 4;
			rtn.width		= BitConverter.ToInt16(bytes, pos);
			pos += 2;
			rtn.height		= BitConverter.ToInt16(bytes, pos);
			pos += 2;

			if (simple) {
				rtn.spriteDataSimple = new AESpriteDataSimple[rtn.spriteNum];
			} else {
				rtn.spriteData = new AESpriteData[rtn.spriteNum];
			}
			for (int i=0; i<rtn.spriteNum; ++i) {
				if (simple) {
					rtn.spriteDataSimple[i] = AESpriteDataSimple.Deserialize(bytes, ref pos);
				} else {
					rtn.spriteData[i] = AESpriteData.Deserialize(bytes, ref pos);
				}
			}
			return rtn;
		}
	}
}
