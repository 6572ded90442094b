using System;
using System.IO;
using System.Text;

// The game's map and plan files. Each file is little-endian binary: a magic short naming the kind,
// a version short (1), then the class's fields in constructor order. Block arrays are an int count
// (-1 for none) followed by 2 bytes a block. Saves write a temp file beside the target and move it
// into place, so a save on a worker thread never leaves a half-written file. Loads give null when
// the file is missing, of another kind, or cut short.
[Serializable]
public class LordevanNbt
{
	// Read as bytes these spell "LH", "LL", "LF", "LP".
	public const short MAGIC_MAP_HEADER = 0x484C;

	public const short MAGIC_MINE_LEVEL = 0x4C4C;

	public const short MAGIC_MAP_FIELD = 0x464C;

	public const short MAGIC_PLAN = 0x504C;

	public const short FORMAT_VERSION = 1;

	public static LordevanMapHeader load_map_header(string p_path)
	{
		return (LordevanMapHeader)read_file(p_path, MAGIC_MAP_HEADER, r => {
			var folder_name = r.ReadString();
			var fld_max = r.ReadInt32();
			var chunk_size = r.ReadInt32();
			var chunk_h_max = r.ReadInt32();
			var chunk_v_max = r.ReadInt32();
			return new LordevanMapHeader(folder_name, fld_max, chunk_size, chunk_h_max, chunk_v_max);
		});
	}

	public static void save_map_header(string p_path, LordevanMapHeader p_header)
	{
		if (p_header == null)
			throw new ArgumentNullException("p_header");
		write_file(p_path, MAGIC_MAP_HEADER, w => {
			w.Write(p_header.folder_name ?? string.Empty);
			w.Write(p_header.fld_max);
			w.Write(p_header.chunk_size);
			w.Write(p_header.chunk_h_max);
			w.Write(p_header.chunk_v_max);
		});
	}

	public static LordevanMineLevel load_map2(string p_path)
	{
		return (LordevanMineLevel)read_file(p_path, MAGIC_MINE_LEVEL, r => {
			var hsize = r.ReadInt16();
			var vsize = r.ReadInt16();
			var spawn_x = r.ReadSingle();
			var spawn_y = r.ReadSingle();
			var spawn_z = r.ReadSingle();
			var lvl = new LordevanMineLevel(hsize, vsize, read_blocks(r));
			lvl.p_spawn_x = spawn_x;
			lvl.p_spawn_y = spawn_y;
			lvl.p_spawn_z = spawn_z;
			return lvl;
		});
	}

	public static void save_map2(string p_path, LordevanMineLevel p_level)
	{
		if (p_level == null)
			throw new ArgumentNullException("p_level");
		write_file(p_path, MAGIC_MINE_LEVEL, w => {
			w.Write(p_level.hsize);
			w.Write(p_level.vsize);
			w.Write(p_level.p_spawn_x);
			w.Write(p_level.p_spawn_y);
			w.Write(p_level.p_spawn_z);
			write_blocks(w, p_level.blocks);
		});
	}

	public static LordevanMapField load_field(string p_path)
	{
		return (LordevanMapField)read_file(p_path, MAGIC_MAP_FIELD, r => {
			var hsize = r.ReadInt16();
			var vsize = r.ReadInt16();
			var fx = r.ReadInt32();
			var fz = r.ReadInt32();
			return new LordevanMapField(hsize, vsize, read_blocks(r), fx, fz);
		});
	}

	// Called from worker threads too (MyField.save_field): it touches only its arguments.
	public static void save_field(string p_path, LordevanMapField p_field)
	{
		if (p_field == null)
			throw new ArgumentNullException("p_field");
		write_file(p_path, MAGIC_MAP_FIELD, w => {
			w.Write(p_field.hsize);
			w.Write(p_field.vsize);
			w.Write(p_field.fx);
			w.Write(p_field.fz);
			write_blocks(w, p_field.blocks);
		});
	}

	public static LordevanPlan load_plan(string p_path)
	{
		return (LordevanPlan)read_file(p_path, MAGIC_PLAN, r => {
			var x_size = r.ReadInt32();
			var y_size = r.ReadInt32();
			var z_size = r.ReadInt32();
			return new LordevanPlan(read_blocks(r), x_size, y_size, z_size);
		});
	}

	public static void save_plan(string p_path, LordevanPlan p_plan)
	{
		if (p_plan == null)
			throw new ArgumentNullException("p_plan");
		write_file(p_path, MAGIC_PLAN, w => {
			w.Write(p_plan.x_size);
			w.Write(p_plan.y_size);
			w.Write(p_plan.z_size);
			write_blocks(w, p_plan.blocks);
		});
	}

	// 2 bytes a short, low byte first.
	public static byte[] short_to_byte_array(short[] p_shorts)
	{
		if (p_shorts == null)
			return null;
		var bytes = new byte[p_shorts.Length * 2];
		if (BitConverter.IsLittleEndian) {
			Buffer.BlockCopy(p_shorts, 0, bytes, 0, bytes.Length);
		} else {
			for (var i = 0; i < p_shorts.Length; i++) {
				bytes[i * 2] = (byte)p_shorts[i];
				bytes[i * 2 + 1] = (byte)(p_shorts[i] >> 8);
			}
		}
		return bytes;
	}

	public static short[] byte_to_short_array(byte[] p_bytes)
	{
		if (p_bytes == null)
			return null;
		if (p_bytes.Length % 2 != 0)
			throw new ArgumentException("byte count " + p_bytes.Length + " is odd, 2 bytes make a short", "p_bytes");
		var shorts = new short[p_bytes.Length / 2];
		if (BitConverter.IsLittleEndian) {
			Buffer.BlockCopy(p_bytes, 0, shorts, 0, p_bytes.Length);
		} else {
			for (var i = 0; i < shorts.Length; i++)
				shorts[i] = (short)(p_bytes[i * 2] | (p_bytes[i * 2 + 1] << 8));
		}
		return shorts;
	}

	static void write_blocks(BinaryWriter w, short[] p_blocks)
	{
		if (p_blocks == null) {
			w.Write(-1);
			return;
		}
		w.Write(p_blocks.Length);
		w.Write(short_to_byte_array(p_blocks));
	}

	static short[] read_blocks(BinaryReader r)
	{
		var count = r.ReadInt32();
		if (count == -1)
			return null;
		// A count the rest of the file cannot hold means the file is damaged.
		if (count < 0 || (long)count * 2 > r.BaseStream.Length - r.BaseStream.Position)
			throw new InvalidDataException("block count " + count + " does not fit the file");
		return byte_to_short_array(r.ReadBytes(count * 2));
	}

	static void write_file(string p_path, short p_magic, Action<BinaryWriter> p_body)
	{
		if (string.IsNullOrEmpty(p_path))
			throw new ArgumentException("no file name", "p_path");
		var dir = Path.GetDirectoryName(p_path);
		if (!string.IsNullOrEmpty(dir))
			Directory.CreateDirectory(dir);
		// A name of its own for each save, so two saves of one file at once do not share a temp file.
		var temp_path = p_path + "." + Guid.NewGuid().ToString("N") + ".tmp";
		try {
			using (var stream = new FileStream(temp_path, FileMode.CreateNew, FileAccess.Write, FileShare.None))
			using (var w = new BinaryWriter(stream, Encoding.UTF8)) {
				w.Write(p_magic);
				w.Write(FORMAT_VERSION);
				p_body(w);
				w.Flush();
			}
			File.Move(temp_path, p_path, true);
		} catch {
			try { File.Delete(temp_path); } catch (Exception) {}
			throw;
		}
	}

	static object read_file(string p_path, short p_magic, Func<BinaryReader, object> p_body)
	{
		if (string.IsNullOrEmpty(p_path) || !File.Exists(p_path))
			return null;
		try {
			using (var stream = new FileStream(p_path, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete))
			using (var r = new BinaryReader(stream, Encoding.UTF8)) {
				var magic = r.ReadInt16();
				var version = r.ReadInt16();
				if (magic != p_magic)
					throw new InvalidDataException("not this kind of file (magic 0x" + magic.ToString("X4") + ", expected 0x" + p_magic.ToString("X4") + ")");
				if (version != FORMAT_VERSION)
					throw new InvalidDataException("unknown version " + version);
				return p_body(r);
			}
		} catch (FileNotFoundException) {
			return null;
		} catch (DirectoryNotFoundException) {
			return null;
		} catch (Exception e) when (e is IOException || e is InvalidDataException || e is UnauthorizedAccessException || e is FormatException || e is DecoderFallbackException) {
			// Console rather than Debug.Log: loads run on worker threads too, and the engine's log is not thread-safe.
			Console.Error.WriteLine("LordevanNbt: cannot read " + p_path + ": " + e.Message);
			return null;
		}
	}
}
