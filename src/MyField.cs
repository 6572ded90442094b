/*
 * Holds a block world as a static FLDMAX by FLDMAX grid of MyField regions, each owning flat block
 * and sunlight arrays plus a grid of Chunk objects built from them. Static helpers such as
 * getBlock, setBlock and getChunk turn world or chunk coordinates into a region and then a flat
 * index. load_fhd_file and load_fm_file set the size statics, call insert_flds, and then either
 * read saved data or call generateField. Regions move between memory and per-region .fld files
 * through load_fld, save_field and unload_fld, and generation keeps only a window of them loaded
 * as it walks the world. LoadPlanFile stamps saved plan structures into the world with rotation,
 * placement checks and chunk refresh.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text.RegularExpressions;

/// <summary>
/// Instance fields hold one region's data and chunks, while the static fields hold the world
/// layout, the shared region grid, noise generators and scratch values. The coordinate helpers read
/// the size statics, so those must be set before insert_flds and left unchanged while regions
/// exist.
/// </summary>
[System.Serializable]
public class MyField
{
	//조각 블럭 최대값
	[System.NonSerialized]
	public static int FLDMAX = 1;
	//가로 조각 블럭들의 최대값
	[System.NonSerialized]
	public static int CHUNKMAX = 5;
	//가로 조각들에 있는 한변의 블럭 수
	[System.NonSerialized]
	public static int CHUNKSZ = 16;
	//세로 조각블럭들의 최대값
	[System.NonSerialized]
	public static int CHUNKVMAX = 2;
	
	//월드 지형 생성 관련 파라미터들
	//조각 블럭들 
	[System.NonSerialized]
	public static MyField[,] flds;
	//조각 블럭 이름
	[System.NonSerialized]
	public static string map_folder_name;
	//지형 생성하는 중이면 true	
	[System.NonSerialized]
	public static bool is_gene_terrain = true;
	//지형 생성 파라미터 컴포넌트
	[System.NonSerialized]
	public static generate_terrain_params terrain_params_comp;
	//펄린 노이즈 관련 변수들
	[System.NonSerialized]
	public static PerlinNoise perlin;
	/// <summary>
	/// Seeded with seed+1 in init_perlins; get_area_type samples it to choose the area type of a
	/// column.
	/// </summary>
	[System.NonSerialized]
	public static PerlinNoise perlin2;
	/// <summary>
	/// Seeded with seed+2; get_perlin_t uses its value only for area type 3 heights.
	/// </summary>
	[System.NonSerialized]
	public static PerlinNoise perlin3;
	/// <summary>
	/// Seeded with seed+3; generateField samples it in 3D to carve cave cells.
	/// </summary>
	[System.NonSerialized]
	public static PerlinNoise perlin4;
	
	//계획 블럭 배치 관련 파라미터들
	//배치된 계획 블럭들의 위치
	[System.NonSerialized]
	public static UnityScript.Lang.Array plan_area_objs;
	//블럭 정보 컬러기 인덱스
	[System.NonSerialized]
	public static int t_index;
	//블럭 이동 인덱스
	[System.NonSerialized]
	public static int chk_index;
	//임시 블럭 타입
	[System.NonSerialized]
	public static short t;
	//임시 블럭 반사
	[System.NonSerialized]
	public static byte l;
	//멀티플레이 초기화 완료
	[System.NonSerialized]
	public static bool client_init_done;
	
	// 필드 블럭들 정보들
	//블럭 정보(id, damage)	
	public short[] blocks;
	//광원 정보
	public byte[] sunlight;
	//블럭 내구도 정보(현재 사용 안함)
	public byte[] damages;
	//지형 가로 크기
	public int hSize;
	//지형 세로 크기
	public int vSize;
	//지형 x 좌표 
	public int x;
	//지형 z 좌표
	public int z;
	//로드된 이동 수
	public int chunk_scan_index;
	//로드된 지형들 FLDMAX*FLDMAX
	public bool loaded;
	/// <summary>
	/// Set to true before a threaded load starts and cleared by load_fld_from_file once the file's
	/// blocks are assigned; a read that returns null leaves it true.
	/// </summary>
	public bool is_loading;
	
	//청크 블럭들
	public Chunk[] chunks;
	//업데이트가 필요한지 여부
	public bool need_update;
	/// <summary>
	/// Set by every accepted setBlock. save_all_fields and unload_fld write the region to disk only
	/// while it is true, and unload_fld clears it after saving.
	/// </summary>
	public bool need_save;


	/// <summary>
	/// Leaves blocks, sunlight and chunks null: insert_flds assigns an empty chunk array, and
	/// allocate_blocks or a load fills the block arrays. need_update starts true so a new region
	/// gets refreshed once it is loaded.
	/// </summary>
	public MyField (int _x, int _z, int _hsize, int _vsize) {

		hSize = _hsize;
		vSize = _vsize;
		x = _x;
		z = _z;
		chunk_scan_index = 0;
		loaded = false;
		is_loading = false;
		need_update = true;
		need_save = false;
	}
	
	//배열 초기화
	public virtual void allocate_blocks(){

		// All three arrays use the toIndex layout x + z*hSize + y*hSize*hSize, so each has
		// hSize*hSize*vSize cells; with CHUNKMAX 5, CHUNKSZ 16 and CHUNKVMAX 2 that is 80*80*32 =
		// 204800.
		blocks 	= new short[hSize * hSize * vSize];
		sunlight= new byte[hSize * hSize * vSize];
		damages = new byte[hSize * hSize * vSize];
		// Sunlight starts at 7 and damages at 0; blocks keeps the 0 that a new short array holds.
		for (var i=0; i<(hSize * hSize * vSize);i++){
			damages[i]=0;
			sunlight[i]=7;
		}
	}

	//배열 초기화
	public virtual void deallocate_blocks(){

		// getBlock and getSunlight test loaded rather than null before indexing, so whoever drops
		// the arrays must also clear loaded, as unload_fld does right after calling this.
		blocks 	= null;
		sunlight= null;
		damages = null;
	}

	/// <summary>
	/// Flags the chunks of this region that face a neighbour which has just loaded. A -1 on one
	/// axis selects the whole row along it: (CHUNKMAX-1, -1) marks every chunk with chx CHUNKMAX-1
	/// at all chy and chz, while (0, 0) marks only the vertical column of chunks at that corner.
	/// </summary>
	public virtual void refresh_next_chunks (int p_cx, int p_cz){

		// Chunk slots of an unloaded region are empty, so an unloaded neighbour is skipped instead
		// of indexing null chunks.
		if(!loaded)
			return;
		need_update = true;
		for (var chx = 0; chx < CHUNKMAX; chx++) {
			for (var chy = 0; chy < CHUNKVMAX; chy++) {
				for (var chz = 0; chz < CHUNKMAX; chz++) {
					if((chx == p_cx && chz == p_cz) || (chx == p_cx && p_cz == -1) || (chz == p_cz && p_cx == -1)){
						var chk = chunks[(toChunkIndex(chx, chy, chz))];
						chk.needBlockUpdate = true;
						chk.needWaterUpdate = true;
						chk.needItemUpdate = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Scans one chunk per call in round-robin order, so repeated calls walk through all chunks of
	/// the region.
	/// </summary>
	public virtual void scan_chunks(){
		if(!loaded)
			return;
		// The index moves before the scan, so the first call after construction scans chunk 1 and
		// chunk 0 comes last in each cycle.
		if(chunk_scan_index == chunks.Length-1)	chunk_scan_index=0;
		else	chunk_scan_index ++;

		chunks[chunk_scan_index].scan_chunk_blocks();

	}
	
	//지정된 좌표에 위치한 blocks속의 블럭 타입을 읽음
	public static int getCurrentBlock(Vector3 _pos) {

		// Rejects positions outside the world box, then floors each axis and adds 1 before calling
		// getBlock; for example (3.7, 10.2, 0.0) reads block (4, 11, 1).
		if (_pos.x < 0 || _pos.y < 0 || _pos.z < 0 ||
			_pos.x > CHUNKMAX*CHUNKSZ* FLDMAX -1 || _pos.y > CHUNKVMAX*CHUNKSZ -1 || _pos.z > CHUNKMAX*CHUNKSZ* FLDMAX -1)
			return -1;

		return getBlock ((int)(Mathf.Floor (_pos.x)+1), (int)(Mathf.Floor (_pos.y)+1), (int)(Mathf.Floor (_pos.z)+1));
	}

	//실수로 표현된 좌표를 인덱스 정수좌표로 변경하여 반환
	public static Vector3 getCurrentBlockPos(Vector3 _pos) {
		// Uses the same floor-plus-one shift as getCurrentBlock, so the result is the cell
		// getCurrentBlock reads.
		return new Vector3(Mathf.Floor (_pos.x)+1, Mathf.Floor (_pos.y)+1, Mathf.Floor (_pos.z)+1);
	}

	//정수 좌표를 블럭 중앙으로 위치한 실수 좌표로 변경하여 반환
	public static Vector3 getBlockRealPos(Vector3 p_pos) {
		// Adds 0.5 on each axis to reach the centre of an integer cell; (4, 11, 1) becomes (4.5,
		// 11.5, 1.5).
		return new Vector3(p_pos.x+0.5f, p_pos.y+0.5f, p_pos.z+0.5f);
	}
	
	//x, z 좌표에서 가장 높은 위치에 있는 공기블럭이 아닌 블럭의 위치를 반환
	public static Vector3 getFloorPos(int _x, int _z) {
		// Walks down from y = CHUNKVMAX*CHUNKSZ to y = 1 and returns the first cell whose type is
		// positive, not an object for lordevan_block_util.is_object, and not 8. The first probe
		// sits one above the top layer, so getBlock returns -1 and it fails the t1 > 0 test, as
		// unloaded cells do; when nothing matches the result has y 0.
		var t1 = 0;
		for(var i=0; i<CHUNKVMAX*CHUNKSZ; i++) {
			t1 = getBlock(_x, CHUNKVMAX*CHUNKSZ-i, _z);
			if(t1 > 0 && t1 != 0 && !lordevan_block_util.is_object(t1) && t1 != 8) {
				return new Vector3(_x, CHUNKVMAX*CHUNKSZ-i, _z); 
			}
		}
		return new Vector3(_x, 0, _z);
	}
	
	/// <summary>
	/// Converts a world position to global chunk coordinates by truncating division by CHUNKSZ and
	/// clamping into range, so positions outside the world map to the nearest edge chunk. With
	/// CHUNKSZ 16 and CHUNKVMAX 2, (37, 20, -5) gives (2, 1, 0): 37/16 truncates to 2, 20/16 is 1,
	/// and -5/16 truncates to 0.
	/// </summary>
	public static Vector3 get_chunk_pos (Vector3 _pos){

		return new Vector3(
			Mathf.Floor(Mathf.Clamp((int)(_pos.x/CHUNKSZ), 0, CHUNKMAX * FLDMAX - 1)),
			Mathf.Floor(Mathf.Clamp((int)(_pos.y/CHUNKSZ), 0, CHUNKVMAX - 1)),
			Mathf.Floor(Mathf.Clamp((int)(_pos.z/CHUNKSZ), 0, CHUNKMAX * FLDMAX - 1)));
	}
	
	//지정된 x,y,z 좌표로 조각블럭을 반환
	public static MyField getField (int x, int y, int z){

		// y is not checked here; only x and z choose the region. The two integer divisions give
		// the region column, e.g. with CHUNKMAX 5 and CHUNKSZ 16, x 170 gives 170/5 = 34 and 34/16
		// = 2, region 2, which covers x 160 to 239.
		if (x < 0 || z < 0 || x > CHUNKMAX*CHUNKSZ* FLDMAX -1 || z > CHUNKMAX*CHUNKSZ* FLDMAX -1)
			return null;

		return flds[Mathf.FloorToInt(x / CHUNKMAX / CHUNKSZ),Mathf.FloorToInt(z / CHUNKMAX / CHUNKSZ)];
	}

	/// <summary>
	/// The int casts truncate toward zero, so any x or z between -1 and 0 lands in region 0 instead
	/// of being rejected.
	/// </summary>
	public static MyField getFieldWithPos (Vector3 p_pos){
		
		return getField ((int)p_pos.x, (int)p_pos.y, (int)p_pos.z);
	}
	
	//지정된 chx, chy, chz 좌표로 조각블럭을 반환
	public static MyField getFieldWithChunkPos (int chx, int chy, int chz) {
		
		// Chunk coordinates here are global, chx running 0 to CHUNKMAX*FLDMAX-1, and chx /
		// CHUNKMAX picks the region; chx 7 with CHUNKMAX 5 is region 1. chy is range-checked but
		// does not affect which region is returned.
		if (chx < 0 || chy < 0 || chz < 0 || chx >= CHUNKMAX*FLDMAX || chy >= CHUNKVMAX || chz >= CHUNKMAX*FLDMAX)
			return null;
		
		return flds[Mathf.FloorToInt(chx / CHUNKMAX),Mathf.FloorToInt(chz / CHUNKMAX)];
	}

	//지정된 chx, chy, chz 좌표로 조각블럭 안의 청크 반환
	public static Chunk getChunk(int chx, int chy, int chz) {

		// Subtracts the region's first global chunk index to get local chunk coordinates for
		// toChunkIndex; global chx 7 in region x 1 with CHUNKMAX 5 becomes local 2. The slot
		// returned can itself be null when the region's chunks have not been inserted.
		var fld = getFieldWithChunkPos (chx, chy, chz);
		if( fld == null)
			return null;
		return fld.chunks[(toChunkIndex((chx - CHUNKMAX * fld.x), chy, (chz - CHUNKMAX * fld.z)))];
	}
	
	//지정된 x, y, z 좌표로 조각블럭 안의 블럭 타입을 반환
	public static int getBlock(int x, int y, int z) {

		// Returns -1 for coordinates outside the world or for an unloaded region; get_gb_offset
		// and getFloorPos treat that -1 as neither air nor type 8. The local x is the world x
		// minus the region origin, e.g. x 170 in region 2 of an 80-wide world grid reads local x
		// 10.
		var fld = getField (x, y, z);
		if (fld == null || y < 0 || y > CHUNKVMAX*CHUNKSZ -1 || !fld.loaded)
			return -1;
		return fld.blocks[toIndex((x - fld.x * CHUNKMAX * CHUNKSZ), y, (z - fld.z * CHUNKMAX * CHUNKSZ), CHUNKMAX * CHUNKSZ)];
	}

	//지정된 x,y,z 좌표로 조각블럭 안의 블럭을 t 타입으로 설정 후 이전 값 반환
	public static int setBlock(int x, int y, int z, short t) {

		// Returns 0 rather than -1 when the write is rejected, so the return value cannot tell a
		// rejected write from overwriting a type 0 cell. It tests only that blocks is allocated,
		// not loaded, which lets generateField write into regions straight after allocate_blocks.
		var fld = getField (x, y, z);
		if (fld == null || fld.blocks == null || y < 0 || y > CHUNKVMAX*CHUNKSZ -1)
			return 0;
		// Marking need_save before the write lets save_all_fields and unload_fld persist this
		// region later.
		fld.need_save = true;
		// The previous value comes from getBlock, which gives -1 when the region is allocated but
		// not yet loaded.
		var result = getBlock (x, y, z);
		fld.blocks [toIndex ((x - fld.x * CHUNKMAX * CHUNKSZ), y, (z - fld.z * CHUNKMAX * CHUNKSZ), fld.hSize)] = t;
		return result;
	}

	//지정된 x,y,z 좌표로 조각블럭 안의 광원 값 반환
	public static int getSunlight(int x, int y, int z) {

		// Uses the same addressing as getBlock and returns -1 for cells outside the world or in
		// unloaded regions; getLightBox adds 1 to whatever this returns.
		var fld = getField (x, y, z);
		if (fld == null || y < 0 || y > CHUNKVMAX*CHUNKSZ -1 || !fld.loaded)
			return -1;
		return fld.sunlight[toIndex((x - fld.x * CHUNKMAX * CHUNKSZ), y, (z - fld.z * CHUNKMAX * CHUNKSZ), fld.hSize)];
	}

	//지정된 x,y,z 좌표로 조각블럭 안의 광원 값 t로 설정 
	public static void setSunlight(int x, int y, int z, byte t) {

		var fld = getField (x, y, z);
		// The upper y limit is the world height minus 2, so the top layer keeps its value and
		// recalcSunlight's writes to that layer are dropped here.
		if(fld == null || fld.sunlight == null || y < 0 || y > CHUNKVMAX*CHUNKSZ -2)
			return;
		fld.sunlight[toIndex((x - fld.x * CHUNKMAX * CHUNKSZ), y, (z - fld.z * CHUNKMAX * CHUNKSZ), fld.hSize)] = t;
	}

	//청크블럭 인덱스로 변경
	public static int toChunkIndex(int x, int y, int z) {
		// Orders chunks with x fastest, then z, then y; with CHUNKMAX 5, (2, 1, 3) gives 1*25 +
		// 3*5 + 2 = 42, inside the 5*2*5 = 50 slots.
		return y * CHUNKMAX * CHUNKMAX + z * CHUNKMAX + x;
	}

	//조각블럭의 인덱스로 변경
	public static int toIndex(int x, int y, int z, int hs) {

		// hs is the region's side length in blocks; with hs 80, (10, 4, 3) gives 10 + 3*80 +
		// 4*6400 = 25850.
		return x + z * hs + y * hs * hs;
	}
	
	//청크블럭 을 조각블럭으로 복사
	public static void copy_to_fld(Chunk chk,int x0, int y0, int z0, int x1, int y1, int z1) {
		// Writes a chunk's block and light arrays back into its region using region-local
		// coordinates, skipping cells past the region edge. It shares the static scratch fields
		// t_index, chk_index, t and l with getBothBox.
		if(x0 < 0 || y0 < 0 || z0 < 0 || x0 > CHUNKMAX*CHUNKSZ || y0 > CHUNKVMAX*CHUNKSZ || z0 > CHUNKMAX*CHUNKSZ ||
			x1 < 0 || y1 < 0 || z1 < 0 || x1 > CHUNKMAX*CHUNKSZ || y1 > CHUNKVMAX*CHUNKSZ || z1 > CHUNKMAX*CHUNKSZ)
			return;

		// The +2 ends cover x0 through x1+1 inclusive on each axis, so 0 and 15 give 0 to 16, one
		// cell wider than the named range.
		for (var y = y0; y < y1+2; y++) {
			for (var z = z0; z < z1+2; z++) {
				for (var x = x0; x < x1+2; x++) {
					if(x-x0 < 0 || y-y0 < 0 || z-z0 < 0|| x > CHUNKMAX*CHUNKSZ -1 || y > CHUNKVMAX*CHUNKSZ -1 || z > CHUNKMAX*CHUNKSZ -1){
						continue;
					}
					// The target region comes from the chunk's own f_x and f_z, so x, y and z must
					// be local to that region.
					t_index = toIndex (x, y, z, flds[chk.f_x,chk.f_z].hSize);
					chk_index = chk.toBlockIndex(x-x0, y-y0, z-z0);
					t = chk.blocks[chk_index];
					l = chk.lights[chk_index];

					flds[chk.f_x,chk.f_z].blocks [t_index]  = t;
					flds[chk.f_x,chk.f_z].sunlight[t_index] = l;
				}
			}
		}
	}
	
	/// <summary>
	/// Loads a multi-region map. It reads the header inside the map's folder, falls back to
	/// edit_base_map_path, and then either applies the header sizes or generates a new world using
	/// generate_terrain_params. In both branches the size statics are set before insert_flds runs
	/// and the player is moved only afterwards.
	/// </summary>
	public static void load_fhd_file() {
		
		//지형 파일 불러오기
		map_folder_name =  FmStatManager.current_fm_file_path.Replace (".fhd", string.Empty);
		// The map folder is the current path without .fhd, and the header file sits inside it
		// under the full file name.
		var load_field_header_result = LordevanNbt.load_map_header (LordevanDataManager.get_file_name (map_folder_name + "/" + FmStatManager.current_fm_file_path));
		Debug.Log (FmStatManager.current_fm_file_path);
		
		// world_type 2 marks this multi-region mode; generateField places its edit-mode markers
		// only when world_type is 1.
		FmStatSharp.world_type = 2;
		
		RenderSettings.fog = true;
		
		//불러온 구역이 없으면 임시맵을 불러옴
		if (load_field_header_result != null) {
			Debug.Log ("tmp_file exists");
		} else {
			Debug.Log (FmStatSharp.edit_base_map_path);
			load_field_header_result = LordevanNbt.load_map_header (LordevanDataManager.get_file_name (FmStatSharp.edit_base_map_path, true));
			// Cleared after one use so a later load does not fall back to the same base map again.
			FmStatSharp.edit_base_map_path = string.Empty;
		}
		
		// With a header, the sizes come from it and the regions are created empty; their blocks
		// are read later by load_fld as they are needed.
		if(load_field_header_result != null) {
			map_folder_name = load_field_header_result.folder_name;
			FLDMAX = load_field_header_result.fld_max;
			CHUNKSZ = load_field_header_result.chunk_size;
			CHUNKMAX = load_field_header_result.chunk_h_max;
			CHUNKVMAX = load_field_header_result.chunk_v_max;
			Debug.Log ("Chunk max : " + CHUNKMAX);
			insert_flds ();
			
			lordevan_mine_controller.player_spawn_objs = GameObject.FindGameObjectsWithTag ("player_spawn");
			// The start position is half of one region's width on every axis, including height;
			// CHUNKMAX 5 and CHUNKSZ 16 give (40, 40, 40).
			lordevan_mine_controller.SP.init_start_pos = new Vector3 ((CHUNKMAX * CHUNKSZ) / 2, (CHUNKMAX * CHUNKSZ) / 2 , (CHUNKMAX * CHUNKSZ) / 2);

			lordevan_mine_controller.player_obj.transform.position = lordevan_mine_controller.SP.init_start_pos;
		} else {
			// Without a header, a new world is generated with chunk and region counts taken from
			// the generate_terrain_params component on the controller; CHUNKSZ keeps its current
			// value.
			Debug.Log ("Generate field start !!!!!!!!!!!");
			
			map_folder_name = FmStatManager.current_fm_file_path.Replace (".fhd", string.Empty);
			terrain_params_comp = lordevan_mine_controller.SP.gameObject.GetComponent(typeof(generate_terrain_params)) as generate_terrain_params;
			is_gene_terrain = true;

			CHUNKMAX = terrain_params_comp.chunk_h_size;
			CHUNKVMAX = terrain_params_comp.chunk_v_size;
			FLDMAX = terrain_params_comp.fld_size;
			insert_flds ();
			// vsize here is multiplied by FLDMAX, but setBlock rejects rows above
			// CHUNKVMAX*CHUNKSZ - 1, so fills past the world height are dropped cell by cell.
			generateField ((short)(CHUNKMAX * CHUNKSZ * FLDMAX), (short)(CHUNKVMAX * CHUNKSZ * FLDMAX), true);
			
			lordevan_mine_controller.player_spawn_objs = GameObject.FindGameObjectsWithTag ("player_spawn");
			lordevan_mine_controller.SP.init_start_pos = new Vector3 ((CHUNKMAX * CHUNKSZ) / 2, (CHUNKMAX * CHUNKSZ) / 2 , (CHUNKMAX * CHUNKSZ) / 2);

			lordevan_mine_controller.player_obj.transform.position = lordevan_mine_controller.SP.init_start_pos;
		}
	}
	
	//지정된 fm파일의 블럭 정보를 읽어와서 조각블럭에 덮어씀
	public static void load_fm_file() {

		//파일에서 블럭 정보를 불러옴(편집모드나 커스텀 맵이 아니면 base맵을 불러옴)
		LordevanMineLevel load_field_result = null;
		// Edit mode and custom maps pass false to get_file_name; every other level passes true.
		if (FmStatSharp.is_edit_mode || FmStatSharp.is_custom_map)
			load_field_result = LordevanNbt.load_map2 (LordevanDataManager.get_file_name (FmStatManager.current_fm_file_path, false));
		else
			load_field_result = LordevanNbt.load_map2 (LordevanDataManager.get_file_name (FmStatManager.current_fm_file_path, true));
		
		Debug.Log (FmStatManager.current_fm_file_path);

		// world_type 1 marks a single-region level, the only mode in which generateField places
		// edit-mode markers.
		FmStatSharp.world_type = 1;
					
		RenderSettings.fog = false;
		//불러온 구역이 없으면 임시맵을 불러옴
		if (load_field_result != null) {
			Debug.Log ("tmp_file exists");
		} else {
			Debug.Log (FmStatSharp.edit_base_map_path);
			load_field_result = LordevanNbt.load_map2 (LordevanDataManager.get_file_name (FmStatSharp.edit_base_map_path, true));
			FmStatSharp.edit_base_map_path = string.Empty;
		}
		
		// A level found on disk is one region: FLDMAX 1, CHUNKSZ 16, and chunk counts from the
		// level sizes, so hsize 96 and vsize 48 give CHUNKMAX 6 and CHUNKVMAX 3. Integer division
		// drops any remainder below 16.
		if(load_field_result != null) {
			map_folder_name = FmStatManager.current_fm_file_path.Replace (".fhd", string.Empty);
			FLDMAX = 1;
			CHUNKSZ = 16;
			CHUNKMAX = load_field_result.hsize / CHUNKSZ;
			CHUNKVMAX = load_field_result.vsize / CHUNKSZ;
			Debug.Log ("Chunk max : " + CHUNKMAX);
			insert_flds ();
			
			// allocate_blocks runs first so sunlight and damages exist, then blocks is replaced by
			// the level's array, whose length has to match hSize*hSize*vSize for toIndex to stay
			// in range.
			flds[0, 0].allocate_blocks();
			flds[0, 0].blocks = load_field_result.blocks;
			// Marked loaded directly because this mode reads no .fld file.
			flds[0, 0].loaded = true;
			flds[0, 0].need_update = true;

			// Chunks are created after the blocks are in place, so their first rebuild sees the
			// level's contents.
			insert_chunks (flds[0, 0]);

			lordevan_mine_controller.SP.put_real_objs();
			lordevan_mine_controller.player_spawn_objs = GameObject.FindGameObjectsWithTag ("player_spawn");
			//편집 시 시작위치
			if(FmStatSharp.is_edit_mode)
				lordevan_mine_controller.SP.init_start_pos = new Vector3 (load_field_result.p_spawn_x, load_field_result.p_spawn_y, load_field_result.p_spawn_z);
			else
				lordevan_mine_controller.SP.init_start_pos = lordevan_mine_controller.SP.get_player_spawn_pos();
				
			
			// The player is placed at the chosen start, the saved spawn in edit mode or the
			// controller's spawn position otherwise.
			lordevan_mine_controller.player_obj.transform.position = lordevan_mine_controller.SP.init_start_pos;
		} else {
			// No level found: a blank level is generated in a folder named ___temp with sizes from
			// FmStatManager and is_gene_terrain false, so generateField clears to air, lays the
			// floor layers and, in edit mode, adds the markers. The component is still fetched
			// because generateField reads its seed and flags.
			map_folder_name = "___temp";
			terrain_params_comp = lordevan_mine_controller.SP.gameObject.GetComponent(typeof(generate_terrain_params)) as generate_terrain_params;

			CHUNKMAX = FmStatManager.map_edit_chunk_wsize;
			CHUNKVMAX = FmStatManager.map_edit_chunk_vsize;
			FLDMAX = 1;
			is_gene_terrain = false;
			
			insert_flds ();
			generateField ((short)(CHUNKMAX * CHUNKSZ * FLDMAX), (short)(CHUNKVMAX * CHUNKSZ * FLDMAX), true);
			
			lordevan_mine_controller.SP.put_real_objs();
			lordevan_mine_controller.player_spawn_objs = GameObject.FindGameObjectsWithTag ("player_spawn");
			lordevan_mine_controller.SP.init_start_pos = new Vector3 ((CHUNKMAX * CHUNKSZ) / 2, (CHUNKMAX * CHUNKSZ) / 2 , (CHUNKMAX * CHUNKSZ) / 2);

			lordevan_mine_controller.player_obj.transform.position = lordevan_mine_controller.SP.init_start_pos;
		}
	}

	//t 타입의 블럭으로 조각블럭 지정된 블럭 사이를 채움
	public static void fill(int x0, int y0, int z0, int x1, int y1, int z1, int t) {
		// Fills a half-open box from the lower to the upper corner, excluding the upper end on
		// each axis, whatever order the corners come in. (5, 0, 5) to (3, 2, 3) sets x 3..4, y
		// 0..1 and z 3..4, eight cells, and equal coordinates on any axis fill nothing.
		var x = Mathf.Min (x0, x1);
		var maxX = Mathf.Max (x0, x1);
		var y = Mathf.Min (y0, y1);
		var maxY = Mathf.Max (y0, y1);
		var z = Mathf.Min (z0, z1);
		var maxZ = Mathf.Max (z0, z1);
		for (;x < maxX; x++) {
			for (var cy = y; cy < maxY; cy++) {
				for (var cz = z; cz < maxZ; cz++)
					setBlock (x, cy, cz, (short)t);
			}
		}
	}

	//t 타입의 블럭으로 조각블럭 지정된 블럭 사이를 채움 fill의 maxX maxY maxZ에 1씩 더함
	public static void fill2(int x0, int y0, int z0, int x1, int y1, int z1, int t) {
		// Inclusive form of fill: (5, 0, 5) to (3, 2, 3) sets x 3..5, y 0..2 and z 3..5, 27 cells,
		// and equal coordinates fill one layer.
		var x = Mathf.Min (x0, x1);
		var maxX = Mathf.Max (x0, x1) + 1;
		var y = Mathf.Min (y0, y1);
		var maxY = Mathf.Max (y0, y1) + 1;
		var z = Mathf.Min (z0, z1);
		var maxZ = Mathf.Max (z0, z1) + 1;
		for (;x < maxX; x++) {
			for (var cy = y; cy < maxY; cy++) {
				for (var cz = z; cz < maxZ; cz++)
					setBlock (x, cy, cz, (short)t);
			}
		}
	}
	
	//지형에서 지정된 영역을 지정된 파일(확장자 xml)로 스캔하여 내보냅니다
	public static void scan_area(int x0, int y0, int z0, int x1, int y1, int z1, string f_name) {
		// Appends one text line per non-zero cell of the inclusive box, holding the id, the offset
		// from the box's low corner and a fixed zero rotation. These lines are the format the text
		// branch of LoadPlanFile reads back.
		var x = Mathf.Min (x0, x1);
		var maxX = Mathf.Max (x0, x1) + 1;
		var y = Mathf.Min (y0, y1);
		var maxY = Mathf.Max (y0, y1) + 1;
		var z = Mathf.Min (z0, z1);
		var maxZ = Mathf.Max (z0, z1) + 1;

		// AppendText adds to an existing file, so scanning twice to the same name leaves both
		// scans in it.
		StreamWriter sw = new FileInfo(f_name).AppendText();
		
		var temp_str = string.Empty;
		for (var cx = x; cx < maxX; cx++) {
			for (var cy = y; cy < maxY; cy++) {
				for (var cz = z; cz < maxZ; cz++)
				{
					// Only type 0 is left out; other values, including -1 from unloaded cells, are
					// written.
					if(getBlock(cx, cy, cz) == 0)
						continue;
					temp_str = "<id=\"";
					temp_str += getBlock(cx, cy, cz).ToString();
					temp_str += "\" pos=\"";
					temp_str += (cx - x).ToString();
					temp_str += ",";
					temp_str += (cy - y).ToString();
					temp_str += ",";
					temp_str += (cz - z).ToString();
					temp_str += "\" rot=\"0,0,0\">";
					
					sw.WriteLine(temp_str);
				}
			}
		}
		sw.Flush();
		sw.Close();
	}
	
	//지형에서 지정된 영역을 fpl파일(fm 전용)로 내보냅니다
	public static void scan_area_bin(int x0, int y0, int z0, int x1, int y1, int z1, string f_name) {
		// Stores every cell of the inclusive box, including 0 and -1, with x outermost, then y,
		// then z. That matches the index x*dy*dz + y*dz + z used by LoadPlanFileBin; in a 3 by 2
		// by 4 box, cell (1, 1, 2) lands at 1*8 + 1*4 + 2 = 14 of 24.
		var x = Mathf.Min (x0, x1);
		var maxX = Mathf.Max (x0, x1) + 1;
		var y = Mathf.Min (y0, y1);
		var maxY = Mathf.Max (y0, y1) + 1;
		var z = Mathf.Min (z0, z1);
		var maxZ = Mathf.Max (z0, z1) + 1;
		var saved_blocks = new short[(maxX - x) * (maxY - y) * (maxZ - z)];
		var index = 0;
		for (var cx = x; cx < maxX; cx++) {
			for (var cy = y; cy < maxY; cy++) {
				for (var cz = z; cz < maxZ; cz++)
				{
					saved_blocks[index] = (short)getBlock(cx, cy, cz);
					index++;
				}
			}
		}
		
		LordevanNbt.save_plan (f_name, new LordevanPlan (saved_blocks, (maxX - x), (maxY - y), (maxZ - z)));
	}
	
	//펄린 노이즈에 시드 값 입력
	public static void init_perlins(int p_seed) {

		// One seed sets all four generators through consecutive offsets, seed to seed+3.
		perlin = new PerlinNoise(p_seed);
		perlin2 = new PerlinNoise(p_seed+1);
		perlin3 = new PerlinNoise(p_seed+2);
		perlin4 = new PerlinNoise(p_seed+3);
	}
	
	/// <summary>
	/// Maps perlin2 noise at the column to an area type: above 0.3 gives 2, from 0.3 down to just
	/// above -0.05 gives 1, from -0.05 down to just above -0.45 gives 4, and -0.45 or lower gives
	/// 3. A value of 0.1 gives 1 and -0.2 gives 4; terrain_params_comp must be set because the
	/// octave count is read from it.
	/// </summary>
	public static int get_area_type (int p_x, int p_z){
		
		var temp = perlin2.FractalNoise2D((float)p_x, (float)p_z, terrain_params_comp.p_octave1, 200, 1);
		if( temp <= 0.3f){
			if( temp <= -0.05f)
				if( temp <= -0.45f)
					return 3;
				else
					return 4;
			else
				return 1;
		}
		return 2;
	}
	
	//펄린 노이즈 1,2 값에 3배 값을 더 한 후 반환
	public static float get_perlin_t (int p_area_type, int p_x, int p_z) {
		
		// Returns the surface height of a column. Types 1 and 2 average the perlin value with
		// p_height1 and floor the result, type 3 floors the perlin3 value plus 10, and type 4 or
		// any other value gives 11. A perlin value of 20 with p_height1 30 gives floor(50 / 2) =
		// 25.
		var perlin_val = perlin.FractalNoise2D((float)p_x, (float)p_z, terrain_params_comp.p_octave1, 100, terrain_params_comp.p_height1);
		var perlin_val2 = perlin3.FractalNoise2D((float)p_x, (float)p_z, terrain_params_comp.p_octave1, 300, 5);
		if(p_area_type == 1)
			return Mathf.Floor((perlin_val + terrain_params_comp.p_height1) / 2);
		if (p_area_type == 2)
			return Mathf.Floor((perlin_val + terrain_params_comp.p_height1) / 2);
		if (p_area_type == 3)
			return Mathf.Floor(perlin_val2 + 10);
		if (p_area_type == 4)
			return Mathf.Floor(11); 
		return Mathf.Floor(11); 
	}

	/// <summary>
	/// Picks the top block: a height equal to ground_level or one below it gives type 12 in every
	/// area; otherwise area 1 gives 2, area 2 gives 78, area 4 gives 29, and area 3 falls through
	/// to 12. With ground_level 11 and height 10 the result is 12 whatever the area.
	/// </summary>
	public static int get_area_surface (int p_area_type, int p_ground_level, int p_height) {
		
		if (p_height == p_ground_level || p_height == (p_ground_level - 1))
			return 12;
		if( p_area_type == 1)
			return 2;
		if (p_area_type == 2)
			return 78;
		if (p_area_type == 4)
			return 29;
		return 12;
	}
	
	//fmlevel 파일 내의 지형 생성
	public static void generateField(short hsize, short vsize, bool is_generate) {
		// The first pass handles one region at a time: allocate, clear to air, then optionally add
		// sea, terrain columns, caves and scattered blocks, then the floor layers, save and
		// unload, so only one region's arrays are held during it. A second pass, for generated
		// terrain with is_put_plan_objs, reloads regions around each cell to stamp roads, trees,
		// towers and houses. Edit-mode markers come last. terrain_params_comp must be set because
		// it is read here even when nothing is generated.
		Debug.Log ("is_generate : " + is_generate);
		Debug.Log ("is_gene_terrain : " + is_gene_terrain);
		Debug.Log ("terrain_params_comp.is_generate_sea : " + terrain_params_comp.is_generate_sea);
		Debug.Log ("terrain_params_comp.is_generate_cave : " + terrain_params_comp.is_generate_cave);

		var is_sapwn_put = false;
		// Collects the footprint of each placed plan so is_put_enable_area can reject overlaps; it
		// is set to null at the end, after which LoadPlanFile neither checks against nor records
		// footprints.
		plan_area_objs = new UnityScript.Lang.Array ();
		short param_block;
		int temp_height = 0;
		float temp_perlin_density = 0;
		bool put_plan_file = false;
		int temp_area_type = 0;
		
		var ground_level = 0;
		// When is_generate is false no noise is seeded, ground_level stays 0, and the region loop
		// only allocates arrays.
		if(is_generate) {
			init_perlins(terrain_params_comp.perlin_seed);
			ground_level = terrain_params_comp.ground_level;
		}
		
		// One region's width in blocks, e.g. 80, so region (fld_x, fld_z) spans x from 80*fld_x to
		// 80*fld_x + 79.
		var f_max = CHUNKSZ * CHUNKMAX;
		create_map_dir (map_folder_name);
		for(var fld_x = 0; fld_x < FLDMAX; fld_x++) {
			for(var fld_z = 0; fld_z < FLDMAX; fld_z++) {
				flds[fld_x, fld_z].allocate_blocks();
				if(is_generate) {
					// fill's upper bounds are exclusive, so f_max + f_max*fld_x ends exactly at
					// the region edge and the box clears only this region.
					fill(f_max * fld_x, 0, f_max * fld_z, f_max + f_max * fld_x, vsize, f_max + f_max * fld_z, 0);
					if(is_gene_terrain) {
						//물 생성
						if(terrain_params_comp.is_generate_sea)
							fill (f_max * fld_x, 1, f_max * fld_z, f_max + f_max * fld_x, ground_level, f_max + f_max * fld_z, 8);
						for (var x = f_max * fld_x; x < f_max + f_max * fld_x; x++) {
							for (var z = f_max * fld_z; z < f_max + f_max * fld_z; z++) {
								//펄린 기준 높이 지정, 바닥돌 채움, 지형 높이만큼 바닥돌 채움
								if(terrain_params_comp.is_generate_terrain)
								{
									// For each column, h = get_perlin_t; y 0..h-1 becomes type 3,
									// then y 0..h-2 becomes type 1 when h > 4, and y = h gets the
									// surface block. With h 25, y 0..23 are type 1, y 24 stays
									// type 3 and y 25 takes the surface type; the floor layers
									// later overwrite y 0..2.
									temp_area_type = get_area_type(x, z);
									temp_height = (int)get_perlin_t(temp_area_type, x, z);
									//바닥돌 밑에서 지형 위치까지 고르게 채움
									fill (x, 0, z, x + 1, temp_height, z + 1, 3);
									//바닥돌 위에서 지형 가장 낮은 곳 위까지 흙으로 채움
									if(temp_height > 4)
										fill (x, 0, z, x + 1, temp_height - 1, z + 1, 1);
									//지형 위치(temp_height)에 블럭 타입 지정
									setBlock(x, temp_height, z, (short)get_area_surface(temp_area_type, ground_level, temp_height));
								}
								
								//동굴 생성	
								if(terrain_params_comp.is_generate_cave)
								{
									for( var y = 0 ; y< (CHUNKVMAX*CHUNKSZ) -1; y++)
									{
										temp_perlin_density = perlin4.FractalNoise3D((float)x, (float)y, (float)z, terrain_params_comp.p_octave1, 20, 1);
										// Reads the region array directly because getBlock returns
										// -1 for this region, which is allocated but not loaded.
										// Cells above a density of 0.4 become 0 unless they hold
										// type 8, which is kept.
										param_block = flds[fld_x, fld_z].blocks[toIndex(x - f_max * fld_x, y, z - f_max * fld_z, f_max)];
										if(temp_perlin_density > 0.4f && param_block != 8)
											setBlock (x, y, z, (short)0);
									}
								}
								//초원 지형
								if(terrain_params_comp.is_generate_kusa && (UnityEngine.Random.Range(0f, 1f) > 0.98f))
								{
									// About 2% of columns get type 256 one above the surface, only
									// when that cell is above ground_level; temp_height is the
									// last height computed and stays 0 while terrain generation is
									// off.
									if(temp_height + 1 > ground_level)
										setBlock (x, temp_height + 1, z, (short)256);
								}
							}
						}
					}
					// Laid after terrain and caves so they overwrite them: y 0 and 1 become type 7
					// and y 2 becomes lordevan_block_util.edit_mode_floor_block.
					fill (f_max * fld_x, 0, f_max * fld_z, f_max + f_max * fld_x, 2, f_max + f_max * fld_z, 7);			//바닥 블록
					fill (f_max * fld_x, 2, f_max * fld_z, f_max + f_max * fld_x, 3, f_max + f_max * fld_z, lordevan_block_util.edit_mode_floor_block);		//기본지형 무조건 돌 허용
					// Saved before unloading so the region's .fld file exists when the plan pass
					// and later loads call load_fld.
					save_field (fld_x, fld_z, false);
					unload_fld (flds [fld_x, fld_z]);
				}
			}
		}
		
		// For every x, z and y below vsize - 1, the current region and its clamped 3x3
		// neighbourhood are loaded, so plans that cross region borders can write into the
		// neighbours. Regions farther away are unloaded afterwards to limit how many stay in
		// memory.
		if (is_generate && is_gene_terrain && terrain_params_comp.is_put_plan_objs) {
			MyField temp_fld = null;
			for(var x = 0; x < hsize; x++) {
				for(var z = 0; z < hsize; z++) {
					for( var y = 0 ; y< vsize -1; y++) {
						put_plan_file = false;
						temp_fld = getField(x, y, z);
						if(!temp_fld.loaded)
							load_fld(temp_fld);

						load_next_field(temp_fld.x, temp_fld.z);
						// Roads are stamped only when y is 20. In an 80-wide world the line along
						// z fires once at x 31, z 39 and loads road.plan with rotation 2 at (40,
						// 11, 10*temp) for temp 0 to 8.
						if(y == 20)
						{
							for ( int temp = 0; temp <= (CHUNKSZ*CHUNKMAX*FLDMAX/10); temp++){
								if(x == (((CHUNKSZ*CHUNKMAX*FLDMAX)/2) - 9) && z == ((CHUNKSZ*CHUNKMAX*FLDMAX)/2 - 1)){
									LoadPlanFile("road.plan", new Vector3((CHUNKSZ*CHUNKMAX*FLDMAX)/2, 11, 10 * temp), true, false, 2, false, false, true, 5, new int[]{-1});
									put_plan_file = true;
								}
							}
						}
						// The line along x fires when z is 31 in an 80-wide world and x is a
						// multiple of 10, loading one road.plan with rotation 3 at (x, 11, 40).
						if(y == 20)
						{
							for ( int temp = 0; temp <= (CHUNKSZ*CHUNKMAX*FLDMAX/10); temp++){
								if(z == (((CHUNKSZ*CHUNKMAX*FLDMAX)/2) - 9) && x == (10 * temp)){
									LoadPlanFile("road.plan", new Vector3(10 * temp, 11, (CHUNKSZ*CHUNKMAX*FLDMAX)/2), true, false, 3, false, false, true, 5, new int[]{-1});
									put_plan_file = true;
								}
							}
						}

						// Only regions that received a plan are saved here, then regions two away
						// from the current one are unloaded.
						if( put_plan_file) save_field(temp_fld.x, temp_fld.z, false);
						unload_dis2_field (temp_fld.x, temp_fld.z);
					} 
				} 
			}

			// Recomputes each column's area type and height, then tests every y for trees, watch
			// towers and houses. Each test rolls UnityEngine.Random, so placement differs between
			// runs even with the same seed.
			for(var x = 0; x < hsize; x++) {
				for(var z = 0; z < hsize; z++) {
					temp_area_type = get_area_type(x, z);
					temp_height = (int)get_perlin_t(temp_area_type, x, z);
					for( var y = 0 ; y< vsize -1; y++) {
						put_plan_file = false;
						temp_fld = getField(x, y, z);
						if(!temp_fld.loaded)
							load_fld(temp_fld);
						
						load_next_field(temp_fld.x, temp_fld.z);
						// Tree: the cell getCurrentBlock reads for (x, y, z), shifted by one on
						// each axis, is type 2 with 0 above it, the column is at least 2 from the
						// high x and z edges, and a roll above 0.997 passes. The cell above (x, y,
						// z) becomes type 3 and new_tree.plan goes at (x-2, y+1, z-2).
						if(terrain_params_comp.is_generate_tree && (getCurrentBlock(new Vector3(x, y, z)) == 2) && (getCurrentBlock(new Vector3(x, y + 1, z)) == 0) && (x < hsize - 2) && (z < hsize - 2) && (UnityEngine.Random.Range(0f, 1f) > 0.997f))
						{
							setBlock(x, y + 1, z, (short)3);
							LoadPlanFile("new_tree.plan", new Vector3(x - 2, y + 1, z - 2), false ,false, 2);
							put_plan_file = true;
						}
						// Watch tower: area 1 or 2, a type 2 or 78 surface with air above, and a
						// roll below 0.0016. The rotation is floor of a random 0 to 3.9, giving
						// 0..3, and the plan is ground-snapped, overlap-checked and limited to
						// areas 1 and 2.
						if(terrain_params_comp.is_generate_watch_tower && (temp_area_type == 1 ||  temp_area_type == 2) && ((getCurrentBlock(new Vector3(x, y, z)) == 2) || (getCurrentBlock(new Vector3(x, y, z)) == 78)) && (getCurrentBlock(new Vector3(x, y + 1, z)) == 0) && (x < hsize - 2) && (z < hsize - 2) && (UnityEngine.Random.Range(0f, 1f) < 0.0016f))
						{
							setBlock(x, y + 1, z, (short)3);
							LoadPlanFile("watch_tower.plan", new Vector3(x, y + 1, z), true ,false, Mathf.FloorToInt(UnityEngine.Random.Range(0f, 3.9f)), true, true, true, 0, new int[]{1, 2});
							put_plan_file = true;
						}
						// House: area 4, a type 29 surface with air above, and a roll below
						// 0.0096; placed two above the surface and limited to area 4.
						if(terrain_params_comp.is_generate_watch_tower && temp_area_type == 4 && (getCurrentBlock(new Vector3(x, y, z)) == 29) && (getCurrentBlock(new Vector3(x, y + 1, z)) == 0) && (x < hsize - 2) && (z < hsize - 2) && (UnityEngine.Random.Range(0f, 1f) < 0.0096f))
						{
							LoadPlanFile("_dbn_house1.plan", new Vector3(x, y + 2, z), true ,false, Mathf.FloorToInt(UnityEngine.Random.Range(0f, 3.9f)), true, true, true, 0, new int[]{4});
							put_plan_file = true;
						}
						if( put_plan_file) save_field(temp_fld.x, temp_fld.z, false);
						unload_dis2_field (temp_fld.x, temp_fld.z);
					} 
				} 
			}
		}

		// Edit-mode single-region levels get eight type 199 blocks at y 4, four corners inset by
		// p_dis and four edge midpoints. With hsize 80 they sit at (3,3), (76,76), (3,76), (76,3),
		// (39,3), (76,39), (39,76) and (3,39) in x, z.
		if(FmStatSharp.is_edit_mode && !is_sapwn_put && FmStatSharp.world_type == 1){
			var p_dis = 3;
			var map_half = hsize / 2;
			// Region 0,0 was unloaded by the first pass, so it is reloaded before the writes.
			var temp_fld = getField(0, 0, 0);
			if(!temp_fld.loaded)
				load_fld(temp_fld);			
			setBlock(p_dis, 4, p_dis, (short)199);
			setBlock(hsize-1-p_dis, 4, hsize-1-p_dis, (short)199);
			setBlock(p_dis, 4, hsize-1-p_dis, (short)199);
			setBlock(hsize-1-p_dis, 4, p_dis, (short)199);
			setBlock(map_half-1, 4, p_dis, (short)199);
			setBlock(hsize-1-p_dis, 4, map_half-1, (short)199);
			setBlock(map_half-1, 4, hsize-1-p_dis, (short)199);
			setBlock(p_dis, 4, map_half-1, (short)199);
		}
		
		// Footprint recording ends here, and save_all_fields writes only regions whose need_save
		// is set, such as region 0,0 after the markers.
		plan_area_objs = null;
		save_all_fields ();
	}
	
	public static void create_map_dir(string p_map_name) {
		
		// Creates the map folder and its field subfolder, where save_field writes the .fld files;
		// CreateDirectory does not fail when a folder already exists.
		System.IO.Directory.CreateDirectory(LordevanDataManager.get_file_name (p_map_name));
		System.IO.Directory.CreateDirectory(LordevanDataManager.get_file_name (p_map_name) + "/field");
	}

	public static void init_save_file() {
		
		// Writes a first save only when no file exists at the path get_file_name gives for the
		// current map with false.
		if (!File.Exists (LordevanDataManager.get_file_name (FmStatManager.current_fm_file_path, false)))
			save_file_to_storage ();
	}
	
	//전체 월드 맵 저장
	public static void save_file_to_storage() {
		// Any path not ending in .fm is saved as a header plus per-region files; a .fm path is
		// saved as one level holding region 0,0's blocks and the player's position as spawn.
		if(System.IO.Path.GetExtension(FmStatManager.current_fm_file_path) != ".fm"){ 

			// An empty path has no extension, so it takes this branch and becomes test_map.fhd
			// with folder test_map.
			if (FmStatManager.current_fm_file_path == string.Empty){
				FmStatManager.current_fm_file_path = "test_map" + ".fhd";
				map_folder_name = FmStatManager.current_fm_file_path.Replace (".fhd", string.Empty);
			}
			// The header records the region count and chunk sizes so load_fhd_file can restore the
			// statics before insert_flds.
			var temp_lordevan_field_header = new LordevanMapHeader (map_folder_name, FLDMAX, CHUNKSZ, CHUNKMAX, CHUNKVMAX);
			
			LordevanNbt.save_map_header (LordevanDataManager.get_file_name (map_folder_name + "/" + FmStatManager.current_fm_file_path), temp_lordevan_field_header);
			save_all_fields ();
		}else{
			if (FmStatManager.current_fm_file_path == string.Empty){
				FmStatManager.current_fm_file_path = "test_map" + ".fm";
				map_folder_name = FmStatManager.current_fm_file_path.Replace (".fm", string.Empty);
			}
			// Only region 0,0 is written, matching load_fm_file, which always loads a .fm level as
			// FLDMAX 1.
			var lvl = new LordevanMineLevel ((short)(CHUNKMAX * CHUNKSZ), (short)(CHUNKVMAX * CHUNKSZ), flds[0,0].blocks);
			lvl.p_spawn_x = lordevan_mine_controller.player_obj.transform.position.x;
			lvl.p_spawn_y = lordevan_mine_controller.player_obj.transform.position.y;
			lvl.p_spawn_z = lordevan_mine_controller.player_obj.transform.position.z;
			LordevanNbt.save_map2 (LordevanDataManager.get_file_name (FmStatManager.current_fm_file_path), lvl);
		}
	}
	
	/// <summary>
	/// Writes each region whose need_save is set; the flag stays set afterwards.
	/// </summary>
	public static void save_all_fields() {
		for (var x = 0; x < FLDMAX; x++) {
			for (var z = 0; z < FLDMAX; z++) {
				if(flds[x, z].need_save)
					save_field (x, z, false);
			}
		}
	}
	
	/// <summary>
	/// Writes one region to folder/field/fx_fz.fld, so region (1, 2) becomes 1_2.fld; the region's
	/// blocks must be allocated.
	/// </summary>
	public static void save_field(int p_fx, int p_fz, bool is_thread) {
		
		// The blocks are copied into a new array, so later edits to the region or
		// deallocate_blocks cannot change what is saved.
		var blocks = new short[flds[p_fx, p_fz].blocks.Length];
		var temp_x = p_fx;
		var temp_z = p_fz;
		var fld_file_name = LordevanDataManager.get_file_name (map_folder_name + "/field/" + p_fx.ToString() + "_" + p_fz.ToString() + ".fld");
		for (var t = 0; t < blocks.Length; t++) {
			blocks[t] = flds[p_fx, p_fz].blocks[t];
		}
		var temp_lordevan_map_field = new LordevanMapField ((short)(CHUNKMAX * CHUNKSZ), (short)(CHUNKVMAX * CHUNKSZ), blocks, temp_x, temp_z);
		// With is_thread the write is passed as a closure to UnityThreadHelper.CreateThread; it
		// captures only the copied array and the precomputed file name, so later changes to blocks
		// or map_folder_name do not reach it.
		if (is_thread) {
			UnityThreadHelper.CreateThread(() => {
				LordevanNbt.save_field (fld_file_name, temp_lordevan_map_field);});
		} else {
			LordevanNbt.save_field (fld_file_name, temp_lordevan_map_field);
		}
	}
	
	//최대 FLDMAX*FLDMAX 조각블럭 생성
	public static void insert_flds() {
		
		// Replaces the whole grid with new unloaded regions whose chunk arrays are sized but
		// empty; insert_chunks fills them when a region loads. Region objects held before are
		// dropped without being saved here.
		flds = new MyField[FLDMAX, FLDMAX];
		for(var x=0; x<FLDMAX; x++) {
			for(var z=0; z<FLDMAX; z++) {
				flds[x, z] = new MyField (x, z, CHUNKMAX*CHUNKSZ, CHUNKVMAX*CHUNKSZ);
				flds[x, z].chunks = new Chunk[CHUNKMAX*CHUNKVMAX*CHUNKMAX];
			}
		}
	}
	
	//지정된 위치의 필드를 생성 모드에 따라 로드 (pc에는 파일에서 꺼내옴)
	public static void load_fld(MyField p_flds) {
		// Synchronous overload: the file is read before returning.
		load_fld(p_flds, false);
	}
	
	public static void load_fld(MyField p_flds, bool is_thread) {
		
		// Chunks and arrays are recreated before any read, so the region can be addressed as soon
		// as loaded is set.
		insert_chunks (p_flds);
		p_flds.allocate_blocks();
		//멀티 모드에서는 아래 코드의 파일 읽기를 생략 후 bool 변수들 조정
		if (Network.isClient) {
			// On a network client no file is read; the region is marked loaded with the all-zero
			// blocks from allocate_blocks.
			p_flds.loaded = true;
		} else {
			var file_name = LordevanDataManager.get_file_name (map_folder_name + "/field/" + p_flds.x + "_" + p_flds.z + ".fld");
			// is_loading is set before handing the read to UnityThreadHelper.CreateThread, and
			// loaded becomes true only inside load_fld_from_file, so callers must test loaded
			// before reading blocks.
			if (is_thread) {
				p_flds.is_loading = true;
				UnityThreadHelper.CreateThread (() => {
					load_fld_from_file (p_flds, file_name);
				});
			} else {
				load_fld_from_file (p_flds, file_name);
			}
		}
		
	}

	public static void load_fld_from_file(MyField p_flds, string _fld_file_name) {

		// If the file cannot be read the region stays unloaded with its freshly allocated arrays.
		// On success the file's array replaces blocks, sunlight keeps the 7 set by
		// allocate_blocks, and the neighbours are flagged to rebuild the chunks facing this
		// region.
		var fld_file_result = LordevanNbt.load_field (_fld_file_name);
		if(fld_file_result == null)
			return;
		
		//조각 블럭 정보를 가져옴
		p_flds.blocks = fld_file_result.blocks;
		p_flds.loaded = true;
		p_flds.is_loading = false;
		p_flds.need_update = true;
		//주변 지형에 인접 구역 새로고침
		update_next_fld (p_flds);
	}
	
	/// <summary>
	/// Loads the 3x3 square of regions centred on (p_fx, p_fz), clamped to the grid, synchronously;
	/// (0, 0) with FLDMAX 4 loads regions 0..1 by 0..1.
	/// </summary>
	public static void load_next_field(int p_fx, int p_fz) {
		MyField target_flds = null;
		for (var x = Mathf.Max(p_fx-1, 0); x <= Mathf.Min(p_fx+1, FLDMAX-1); x++) {
			for(var z = Mathf.Max(p_fz-1, 0); z <= Mathf.Min(p_fz+1, FLDMAX-1); z++) {
				target_flds = flds[x,z];
				if(!target_flds.loaded)
					load_fld(target_flds);
			}
		}
	}

	public static void unload_fld(MyField p_fld) {
		unload_fld(p_fld, false);
	}
	
	/// <summary>
	/// Saves first if needed, possibly on a thread from the copied snapshot, then frees the arrays
	/// and destroys the block, item and water objects of chunks that were loaded.
	/// </summary>
	public static void unload_fld(MyField p_fld, bool is_thread) {
		
		if(p_fld.need_save){
			save_field (p_fld.x, p_fld.z, is_thread);
			p_fld.need_save = false;
		}
		p_fld.deallocate_blocks();
		if(p_fld.loaded == true) {
			for (var i = 0 ;i < p_fld.chunks.Length; i ++) {
				if(p_fld.chunks[i].loaded == true){
					UnityEngine.Object.Destroy(p_fld.chunks[i].block_obj);
					UnityEngine.Object.Destroy(p_fld.chunks[i].item_obj);
					UnityEngine.Object.Destroy(p_fld.chunks[i].water_obj);
				

					p_fld.chunks[i].needBlockUpdate = true;
					p_fld.chunks[i].needItemUpdate = true;
					p_fld.chunks[i].needWaterUpdate = true;
					p_fld.chunks[i].loaded = false;
				}
			}
		}
		// A new empty chunk array replaces the old one, so getChunk returns null slots for this
		// region until load_fld inserts chunks again.
		p_fld.chunks = new Chunk[CHUNKMAX*CHUNKVMAX*CHUNKMAX];
		p_fld.loaded = false;
	}
	
	/// <summary>
	/// Looks at fields from p-2 to p+1 on each axis and skips the 3x3 neighbourhood. Of the rest,
	/// the loaded fields are saved and unloaded by unload_fld.
	/// </summary>
	public static void unload_dis2_field (int p_fx, int p_fz) {
		
		MyField target_flds = null;
		for (var x = Mathf.Max(p_fx-2, 0); x < Mathf.Min(p_fx+2, FLDMAX); x++) {
			for(var z = Mathf.Max(p_fz-2, 0); z < Mathf.Min(p_fz+2, FLDMAX); z++) {
				// Together these two tests exclude exactly the 3x3 square around the centre. For
				// centre (2, 2) with FLDMAX 4 the loops cover 0..3 on each axis, skip 1..3 by
				// 1..3, and leave only the cells in row 0 and column 0.
				if (Mathf.Abs (x - p_fx) + Mathf.Abs (z - p_fz) <= 1 || 
				    (Mathf.Abs(x - p_fx) == 1 && Mathf.Abs (z - p_fz) == 1))
					continue;
				target_flds = flds[x,z];
				if(target_flds.loaded)
					unload_fld(target_flds);
			}
		}
	}
	
	//p_flds 를 기준으로 주변 지역이 업데이트 되도록 설정
	public static void update_next_fld (MyField p_flds) {
		
		// Tells each of up to eight neighbouring regions to rebuild the chunks along the shared
		// edge or corner. The x-1 neighbour refreshes its whole chx = CHUNKMAX-1 row, and the
		// (x-1, z-1) diagonal refreshes only its (CHUNKMAX-1, CHUNKMAX-1) column;
		// refresh_next_chunks skips neighbours that are not loaded.
		if (p_flds.x > 0) {
			flds [p_flds.x - 1, p_flds.z].refresh_next_chunks (CHUNKMAX - 1, -1);
			if (p_flds.z > 0)
				flds [p_flds.x - 1, p_flds.z - 1].refresh_next_chunks (CHUNKMAX - 1, CHUNKMAX - 1);
			if (p_flds.z < FLDMAX - 1)
				flds [p_flds.x - 1, p_flds.z + 1].refresh_next_chunks (CHUNKMAX - 1, 0);
		}
		if (p_flds.z > 0) {
			flds [p_flds.x, p_flds.z - 1].refresh_next_chunks (-1, CHUNKMAX - 1);
			if (p_flds.x < FLDMAX - 1)
				flds [p_flds.x + 1, p_flds.z - 1].refresh_next_chunks (0, CHUNKMAX - 1);
		}
		if (p_flds.z < FLDMAX - 1) {
			flds [p_flds.x, p_flds.z + 1].refresh_next_chunks (-1, 0);
			if (p_flds.x < FLDMAX - 1)
				flds [p_flds.x + 1, p_flds.z + 1].refresh_next_chunks (0, 0);
		}
		if (p_flds.x < FLDMAX - 1) {
			flds [p_flds.x + 1, p_flds.z].refresh_next_chunks (0, -1);
		}
	}
	
	//조각 블럭 하나에 청크블럭을 삽입함
	public static void insert_chunks(MyField p_flds){
		
		// Creates a new Chunk for every slot, each flagged for block, item and water rebuild and
		// given its local chunk coordinates plus the region's x and z, which getChunk,
		// update_edge_chunk and update_offset_chunk use to find it again.
		for (var chx = 0; chx < CHUNKMAX; chx++) {
			for (var chy = 0; chy < CHUNKVMAX; chy++) {
				for (var chz = 0; chz < CHUNKMAX; chz++) {
					var chk = new Chunk(CHUNKSZ, chx, chy, chz, p_flds.x, p_flds.z);
					chk.needBlockUpdate = true;
					chk.needItemUpdate = true;
					chk.needWaterUpdate = true;
					p_flds.chunks[toChunkIndex(chx, chy, chz)] = chk;
				}
			}
		}
	}
	
	/// <summary>
	/// Flags every chunk of every loaded field, then resets the sunlight of the loaded fields to 7.
	/// </summary>
	public static void update_all_chunks() {
		
		for (var x = 0; x < FLDMAX; x++) {
			for (var z = 0; z < FLDMAX; z++) {
				for (var chk_i = 0 ; chk_i < flds[x,z].chunks.Length; chk_i ++) {
					if (flds[x, z].loaded)
					{
						flds [x, z].chunks [chk_i].needBlockUpdate = true;
						flds [x, z].chunks [chk_i].needItemUpdate = true;
						flds [x, z].chunks [chk_i].needWaterUpdate = true;
						flds [x, z].need_update = true;
					}
				}
			}
		}	
		// The sunlight reset spans the whole world, e.g. x and z 0 to 240 for three 80-wide
		// regions; setSunlight skips regions whose sunlight array is null.
		recalcSunlight(0, 0, CHUNKMAX*CHUNKSZ* FLDMAX, CHUNKMAX*CHUNKSZ* FLDMAX);
	}
	
	/// <summary>
	/// Sets sunlight to 7 for x0..x1-1, z0..z1-1 at every height; the bounds test drops cells
	/// outside the world.
	/// </summary>
	public static void recalcSunlight(int x0, int z0, int x1, int z1) {
		
		for (var cy = 0; cy < CHUNKVMAX*CHUNKSZ; cy++) {
			for (var cx = x0; cx < x1; cx++) {
				for (var cz = z0; cz < z1; cz++) {
					if (cx < 0 || cy < 0 || cz < 0 ||
						cx > (CHUNKMAX*CHUNKSZ* FLDMAX) -1 || cy > (CHUNKVMAX*CHUNKSZ) -1 || cz > (CHUNKMAX*CHUNKSZ * FLDMAX) -1)
						continue;
					setSunlight(cx, cy, cz, 7);
				}
			}
		}
	}

	//멀티플레이 클라이언트 초기화 완료 표시
	public static void client_init_field() {
		Debug.Log ("client_init_field");
		client_init_done = true;
	}
	
	/// <summary>
	/// Copies world blocks into a chunk for x0 through x1+1 on each axis, one cell wider than the
	/// range. The coordinates are passed straight to getBlock as world coordinates, unlike
	/// getBothBox, which adds the region offset.
	/// </summary>
	public static void getBlockBox(Chunk chk, int x0, int y0, int z0, int x1, int y1, int z1)
	{
		if(x0 < 0 || y0 < 0 || z0 < 0 || x0 > CHUNKMAX*CHUNKSZ || y0 > CHUNKVMAX*CHUNKSZ || z0 > CHUNKMAX*CHUNKSZ 
		   || x1 < 0 || y1 < 0 || z1 < 0 || x1 > CHUNKMAX*CHUNKSZ || y1 > CHUNKVMAX*CHUNKSZ || z1 > CHUNKMAX*CHUNKSZ)
			return;
		for(var y = y0; y < y1+2; y++)
			for(var z = z0; z < z1+2; z++)
			for(var x = x0; x < x1+2; x++)
		{
			// Cells past one region's width, CHUNKMAX*CHUNKSZ - 1, or the world height are skipped
			// and keep their previous chunk value.
			if(x-x0 < 0 || y-y0 < 0 || z-z0 < 0|| x > CHUNKMAX*CHUNKSZ -1 || y > CHUNKVMAX*CHUNKSZ -1 || z > CHUNKMAX*CHUNKSZ -1)
				continue;
			var t = getBlock(x, y, z);
			chk.blocks[chk.toBlockIndex(x-x0, y-y0, z-z0)] = (Int16)t;
		}
	}
	
	/// <summary>
	/// Builds chunk light values over the same widened box: cells of type 0, 20 or 8, or objects,
	/// take sunlight + 1, any other type gives 0, and cells outside one region's box give 0.
	/// </summary>
	public static void getLightBox(Chunk chk, int x0, int y0, int z0, int x1, int y1, int z1)
	{
		if(x0 < 0 || y0 < 0 || z0 < 0 || x0 > CHUNKMAX*CHUNKSZ || y0 > CHUNKVMAX*CHUNKSZ || z0 > CHUNKMAX*CHUNKSZ 
		   || x1 < 0 || y1 < 0 || z1 < 0 || x1 > CHUNKMAX*CHUNKSZ || y1 > CHUNKVMAX*CHUNKSZ || z1 > CHUNKMAX*CHUNKSZ)
			return;
		for(var y = y0; y < y1+2; y++)
			for(var z = z0; z < z1+2; z++)
			for(var x = x0; x < x1+2; x++)
		{
			var light = 0;
			if(x < 0 || y < 0 || z < 0 || x >= CHUNKMAX*CHUNKSZ || y >= CHUNKVMAX*CHUNKSZ || z >= CHUNKMAX*CHUNKSZ) {
				light = 0;
			} else {
				var t = getBlock(x, y, z);
				switch (t) {
				case 0:
				case 20:
					// The +1 means a see-through cell with sunlight 0 stores 1, never the 0 used
					// for blocking cells; sunlight 7 stores 8.
					light = getSunlight (x, y, z) + 1;
					break;
				default:
				    if (lordevan_block_util.is_object (t) || t == 8) {
						light = getSunlight (x, y, z) + 1;
						break;
					}
					light = 0;
					break;
				}
			}
			chk.lights[chk.toBlockIndex(x-x0, y-y0, z-z0)] = (byte)light;
		}
	}
	
	/// <summary>
	/// Same widened box walk as getBlockBox, but it converts region-local coordinates to world ones
	/// with the chunk's f_x and f_z and fills light in the same pass. Local x 10 in region f_x 2
	/// with 80-wide regions reads world x 170. Cells past the region edge are not skipped, so they
	/// resolve into the neighbouring region or to -1.
	/// </summary>
	public static void getBothBox(Chunk chk, int x0, int y0, int z0, int x1, int y1, int z1) 
	{
		if(x0 < 0 || y0 < 0 || z0 < 0 || x0 > CHUNKMAX*CHUNKSZ || y0 > CHUNKVMAX*CHUNKSZ || z0 > CHUNKMAX*CHUNKSZ 
		   || x1 < 0 || y1 < 0 || z1 < 0 || x1 > CHUNKMAX*CHUNKSZ || y1 > CHUNKVMAX*CHUNKSZ || z1 > CHUNKMAX*CHUNKSZ)
			return;
		for(var y = y0; y < y1+2; y++)
			for(var z = z0; z < z1+2; z++)
			for(var x = x0; x < x1+2; x++)
		{
			chk_index = chk.toBlockIndex(x-x0, y-y0, z-z0);
			// t and l are the shared static scratch fields also used by copy_to_fld.
			t = (short)getBlock(x + (chk.f_x * CHUNKMAX*CHUNKSZ), y, z + (chk.f_z * CHUNKMAX*CHUNKSZ));
			chk.blocks[chk_index] = t;
			l = 0;
			if (lordevan_block_util.is_translate(t) || t == 8)
				l = (byte)(getSunlight (x + chk.f_x * CHUNKMAX*CHUNKSZ, y, z + chk.f_z * CHUNKMAX*CHUNKSZ) + 1);
			chk.lights[chk_index] = l;
		}
	}
	
	/// <summary>
	/// Accepts a plan footprint only if the four corners of the rotated footprint lie in allowed
	/// area types, it overlaps no recorded footprint when is_check_area is set and recording is on,
	/// and, for ground plans, it stays inside the world. The rotation decides the span: rot 2 at
	/// (100, y, 50) with max_x 5, max_z 7 and minimums 0 covers x 100..105 and z 50..57, while rot
	/// 0 extends toward smaller x and z.
	/// </summary>
	public static bool is_put_enable_area (int[] put_area, Vector3 set_pos, int min_x, int min_z, int max_x, int max_z ,int rot_num, bool is_check_area, bool is_ground) {
		
		if( rot_num == 0 && (!is_include_in_area(put_area, (int)(set_pos.x - max_x), (int)(set_pos.x - min_x), (int)(set_pos.z - max_z), (int)(set_pos.z - min_z))))
			return false;
		if( rot_num == 1 && (!is_include_in_area(put_area, (int)(set_pos.x - max_z), (int)(set_pos.x - min_z), (int)(set_pos.z + min_x), (int)(set_pos.z + max_x))))
			return false;
		if( rot_num == 2 && (!is_include_in_area(put_area, (int)(set_pos.x + min_x), (int)(set_pos.x + max_x), (int)(set_pos.z + min_z), (int)(set_pos.z + max_z))))
			return false;
		if( rot_num == 3 && (!is_include_in_area(put_area, (int)(set_pos.x + min_z), (int)(set_pos.x + max_z), (int)(set_pos.z - max_x), (int)(set_pos.z - min_x))))
			return false;
		
		// For each recorded area it compares the new span's ends with start_pos and end_pos on x
		// and z, and rejects when neither axis separates them.
		if(is_check_area && (plan_area_objs != null)) {
			foreach (PlanObjArea temp_area in plan_area_objs) {
				if(rot_num == 0 &&
				   (!((set_pos.x - max_x) > temp_area.end_pos.x) && !((set_pos.x - min_x) < temp_area.start_pos.x)
					&& !((set_pos.z - max_z) > temp_area.end_pos.z) && !((set_pos.z - min_z) < temp_area.start_pos.z)))
					return false;
				
				if(rot_num == 1 &&
				   (!((set_pos.x - max_z) > temp_area.end_pos.x) && !((set_pos.x - min_z) < temp_area.start_pos.x)
					&& !((set_pos.z + max_x) < temp_area.start_pos.z) && !((set_pos.z + min_x) > temp_area.end_pos.z)))
					return false;
				
				if(rot_num == 2 &&
				   (!((set_pos.x + max_x) < temp_area.start_pos.x) && !((set_pos.x + min_x) > temp_area.end_pos.x)
					&& !((set_pos.z + max_z) < temp_area.start_pos.z) && !((set_pos.z + min_z) > temp_area.end_pos.z)))
					return false;
				
				if(rot_num == 3 &&
				   (!((set_pos.x + max_z) < temp_area.start_pos.x) && !((set_pos.x + min_z) > temp_area.end_pos.x)
					&& !((set_pos.z - max_x) > temp_area.end_pos.z) && !((set_pos.z - min_x) < temp_area.start_pos.z)))
					return false;
			}
		}
		
		// Ground plans must keep at least one block from x or z 0 and must not pass width - 1,
		// tested only on the sides the rotation extends toward.
		if (is_ground) {
			if (rot_num == 0) {
				if ((set_pos.x - max_x) < 1)	return false;
				if ((set_pos.z - max_z) < 1)	return false;
			}
			if (rot_num == 1) {
				if ((set_pos.x - max_z) < 1)	return false;
				if ((set_pos.z + max_x) > CHUNKMAX * CHUNKSZ * FLDMAX - 1)	return false;
			}
			if (rot_num == 2) {
				if ((set_pos.x + max_x) > CHUNKMAX * CHUNKSZ * FLDMAX - 1)	return false;
				if ((set_pos.z + max_z) > CHUNKMAX * CHUNKSZ * FLDMAX - 1)	return false;
			}
			if (rot_num == 3) {
				if ((set_pos.x + max_z) > CHUNKMAX * CHUNKSZ * FLDMAX - 1)	return false;
				if ((set_pos.z - max_x) < 1)	return false;
			}
		}
		
		return true;
	}
	
	//지정된 각도에 따라 주변의 min_x, min_y, min_z, max_x, max_y, max_z 최소 최대값에 따라 공기 블럭이 빈 공간에서 채워지는 블럭의 개수를 반환
	public static int get_gb_offset (int rot_num, Vector3 set_pos, int min_x, int min_y, int min_z, int max_x, int max_y, int max_z) {
		
		// Counts how far below the plan's base, set_pos.y + min_y - 1, the four footprint corners
		// stay over type 0 or 8. Each pass tests the corners at one depth and moves one level down
		// at the first open corner, so the result is the first depth at which all four sit on
		// something else. Corners over 0, then 0, then solid give 2; a -1 from outside the world
		// stops the count, and any other rot_num gives 0.
		int temp_val = 0;
		int temp_block = 0;
		while (true) {
			if (rot_num == 0) {
				temp_block = getBlock ((int)(set_pos.x - min_x), (int)(set_pos.y + min_y - temp_val - 1), (int)(set_pos.z - min_z));
				if (temp_block == 0 || temp_block == 8) {
					temp_val++;
					continue;
				}
				temp_block = getBlock ((int)(set_pos.x - max_x), (int)(set_pos.y + min_y - temp_val - 1), (int)(set_pos.z - max_z));
				if (temp_block == 0 || temp_block == 8) {
					temp_val++;
					continue;
				}
				temp_block = getBlock ((int)(set_pos.x - min_x), (int)(set_pos.y + min_y - temp_val - 1), (int)(set_pos.z - max_z));
				if (temp_block == 0 || temp_block == 8) {
					temp_val++;
					continue;
				}
				temp_block = getBlock ((int)(set_pos.x - max_x), (int)(set_pos.y + min_y - temp_val - 1), (int)(set_pos.z - min_z));
				if (temp_block == 0 || temp_block == 8) {
					temp_val++;
					continue;
				}
			}
			if (rot_num == 1) {
				temp_block = getBlock ((int)(set_pos.x - min_z), (int)(set_pos.y + min_y - temp_val - 1), (int)(set_pos.z + min_x));
				if (temp_block == 0 || temp_block == 8) {
					temp_val++;
					continue;
				}
				temp_block = getBlock ((int)(set_pos.x - max_z), (int)(set_pos.y + min_y - temp_val - 1), (int)(set_pos.z + max_x));
				if (temp_block == 0 || temp_block == 8) {
					temp_val++;
					continue;
				}
				temp_block = getBlock ((int)(set_pos.x - min_z), (int)(set_pos.y + min_y - temp_val - 1), (int)(set_pos.z + max_x));
				if (temp_block == 0 || temp_block == 8) {
					temp_val++;
					continue;
				}
				temp_block = getBlock ((int)(set_pos.x - max_z), (int)(set_pos.y + min_y - temp_val - 1), (int)(set_pos.z + min_x));
				if (temp_block == 0 || temp_block == 8) {
					temp_val++;
					continue;
				}
			}
			if (rot_num == 2) {
				temp_block = getBlock ((int)(set_pos.x + min_x), (int)(set_pos.y + min_y - temp_val - 1), (int)(set_pos.z + min_z));
				if (temp_block == 0 || temp_block == 8) {
					temp_val++;
					continue;
				}
				temp_block = getBlock ((int)(set_pos.x + max_x), (int)(set_pos.y + min_y - temp_val - 1), (int)(set_pos.z + max_z));
				if (temp_block == 0 || temp_block == 8) {
					temp_val++;
					continue;
				}
				temp_block = getBlock ((int)(set_pos.x + min_x), (int)(set_pos.y + min_y - temp_val - 1), (int)(set_pos.z + max_z));
				if (temp_block == 0 || temp_block == 8) {
					temp_val++;
					continue;
				}
				temp_block = getBlock ((int)(set_pos.x + max_x), (int)(set_pos.y + min_y - temp_val - 1), (int)(set_pos.z + min_z));
				if (temp_block == 0 || temp_block == 8) {
					temp_val++;
					continue;
				}
				
			}
			if (rot_num == 3) {
				temp_block = getBlock ((int)(set_pos.x + min_z), (int)(set_pos.y + min_y - temp_val - 1), (int)(set_pos.z - min_x));
				if (temp_block == 0 || temp_block == 8) {
					temp_val++;
					continue;
				}
				temp_block = getBlock ((int)(set_pos.x + max_z), (int)(set_pos.y + min_y - temp_val - 1), (int)(set_pos.z - max_x));
				if (temp_block == 0 || temp_block == 8) {
					temp_val++;
					continue;
				}
				temp_block = getBlock ((int)(set_pos.x + min_z), (int)(set_pos.y + min_y - temp_val - 1), (int)(set_pos.z - max_x));
				if (temp_block == 0 || temp_block == 8) {
					temp_val++;
					continue;
				}
				temp_block = getBlock ((int)(set_pos.x + max_z), (int)(set_pos.y + min_y - temp_val - 1), (int)(set_pos.z - min_x));
				if (temp_block == 0 || temp_block == 8) {
					temp_val++;
					continue;
				}
			}
			// Reached only when all four corners at the current depth are not 0 or 8, or when
			// rot_num is not 0..3.
			break;
		}
		return temp_val;
	}

	/// <summary>
	/// Defaults: no ground snapping, overlap check on, no terrain offset, no extra headroom, and
	/// put_area {-1}, which is_include_in_area treats as any area.
	/// </summary>
	public static void LoadPlanFile(string fileName, Vector3 set_pos, bool is_air_fill, bool is_update, int rot_num) {
		LoadPlanFile(fileName, set_pos, is_air_fill, is_update, rot_num, false, true, false, 0, new int[]{-1});
	}
	
	//파일에서 Plan 정보를 불러오고 지정된 위치와 회전 각도로 배치
	public static void LoadPlanFile(string fileName, Vector3 set_pos, bool is_air_fill, bool is_update, int rot_num, bool is_ground, bool is_check_area, 
	                                bool is_gene_terrain, int up_space, int[] put_area)
	{
		// Names ending in .fpl go to the binary reader; any other name is read as text lines from
		// the path get_file_name gives with true.
		if (Path.GetExtension (fileName) == ".fpl") {
			LoadPlanFileBin(fileName, set_pos, is_air_fill, is_update, rot_num, is_ground, is_check_area, is_gene_terrain, up_space, put_area);
		} else {
			fileName = LordevanDataManager.get_file_name (fileName, true);
		
			var row = string.Empty; 
			var temp_row = "-"; 
			int min_x = 0;
			int max_x = 0;
			int min_y = 0;
			int max_y = 0;
			int min_z = 0;
			int max_z = 0;

			// The first pass only measures the bounding box. Minimums and maximums start at 0, so
			// the box always includes the origin: x positions 2..6 give min_x 0 and max_x 6.
			var read_file = new StreamReader(fileName); 
		
			temp_row = read_file.ReadLine();
			//행열하나 하나 읽으면서 블럭을 배치
			while(temp_row != null) 
			{ 
				if (temp_row != null) { 
					// The regex removes angle brackets, quotes, '=' and lowercase letters, so a
					// scan_area line for type 5 at offset 1,2,3 becomes "5 1,2,3 0,0,0", which
					// splits on spaces into id, position and rotation.
					row = Regex.Replace(temp_row, "[<>\"=a-z]",""); 
					var data = row.Split(" "[0]);
					var pos = data[1].Split(","[0]); 
			        var rot = data[2].Split(","[0]);
					if(min_x > int.Parse(pos[0]))
						min_x = int.Parse(pos[0]);
					if(max_x < int.Parse(pos[0]))
						max_x = int.Parse(pos[0]);
					if(min_y > int.Parse(pos[1]))
						min_y = int.Parse(pos[1]);
					if(max_y < int.Parse(pos[1]))
						max_y = int.Parse(pos[1]);
					if(min_z > int.Parse(pos[2]))
						min_z = int.Parse(pos[2]);
					if(max_z < int.Parse(pos[2]))
						max_z = int.Parse(pos[2]);
				}
				temp_row = read_file.ReadLine();
			}
			read_file.Close();
		
			// Terrain placement shifts the anchor for rotations that extend toward smaller
			// coordinates, so the footprint starts at the given position. For rot 0 with max_x 6
			// and max_z 4, (10, y, 10) becomes (16, y, 14) and the plan spans x 10..16 and z
			// 10..14.
			if (is_gene_terrain) {
				if(rot_num == 0)  {	set_pos.x += max_x; set_pos.z += max_z;	}
				if(rot_num == 1)	set_pos.x += max_z;
				if(rot_num == 3)	set_pos.z += max_x;
			}
			if (!is_put_enable_area(put_area, set_pos, min_x, min_z, max_x, max_z, rot_num, is_check_area, is_ground))
				return;
		
			var ground_block_offset = 0;
			if (is_ground) {
				// The ground offset lowers min_y and max_y by the same amount, so the plan sits on
				// the first level where all four corners have support and set_dy is unchanged.
				ground_block_offset = get_gb_offset (rot_num, set_pos, min_x, min_y, min_z, max_x, max_y, max_z);
				max_y -= ground_block_offset;
				min_y -= ground_block_offset;
			}
		
			var set_dx = max_x - min_x;
			var set_dy = max_y - min_y;
			var set_dz = max_z - min_z;
		
			// Clears the rotated footprint to type 0 from the base up to up_space rows above the
			// plan's top before any block is written. Each rotation uses the box on the side its
			// blocks extend toward.
			if(is_air_fill) 
			{
				if(rot_num == 0 ) 
			    	fill2 ((int)set_pos.x+min_x-set_dx, (int)set_pos.y+min_y, (int)set_pos.z+min_z-set_dz, (int)set_pos.x+min_x-1, (int)set_pos.y+min_y+set_dy+up_space, (int)set_pos.z+min_z-1, 0);
				else if(rot_num == 1)
			    	fill2 ((int)set_pos.x+min_x-set_dx, (int)set_pos.y+min_y, (int)set_pos.z+min_z+1, (int)set_pos.x+min_x-1, (int)set_pos.y+min_y+set_dy+up_space, (int)set_pos.z+min_z+set_dz, 0);
				else if(rot_num == 2)
			    	fill2 ((int)set_pos.x+min_x+1, (int)set_pos.y+min_y, (int)set_pos.z+min_z+1, (int)set_pos.x+min_x+set_dx, (int)set_pos.y+min_y+set_dy+up_space, (int)set_pos.z+min_z+set_dz, 0);
				else if(rot_num == 3) {
					// For rot 3 a flat plan, set_dy 0, uses a box moved one cell further along x
					// and one cell less far along z.
					if (set_dy != 0)
			    		fill2 ((int)set_pos.x+min_x+1, (int)set_pos.y+min_y, (int)set_pos.z+min_z-set_dz, (int)set_pos.x+min_x+set_dx, (int)set_pos.y+min_y+set_dy+up_space, (int)set_pos.z+min_z-1, 0);
					else
			    		fill2 ((int)set_pos.x+min_x+1, (int)set_pos.y+min_y, (int)set_pos.z+min_z-set_dz+1, (int)set_pos.x+min_x+set_dx+1, (int)set_pos.y+min_y+set_dy+up_space, (int)set_pos.z+min_z-1, 0); 
				}
			}
		
			// The second pass reopens the file and writes every line's block; temp_index counts
			// lines so put_plan_blocks can decide which cells trigger chunk refreshes.
			read_file = new StreamReader(fileName);
			temp_row = read_file.ReadLine();
			int temp_index = 0;
			while(temp_row != null) 
			{ 
				if (temp_row != null) { 
					row = Regex.Replace(temp_row, "[<>\"=a-z]",""); 
					var data = row.Split(" "[0]);
					var pos = data[1].Split(","[0]); 
			        var rot = data[2].Split(","[0]);
					put_plan_blocks(int.Parse(pos[0]), int.Parse(pos[1]), int.Parse(pos[2]), int.Parse(data[0]), set_pos, min_x, min_y, min_z, set_dx, set_dy, set_dz, rot_num, is_update, temp_index);
					temp_index++;
				}
				temp_row = read_file.ReadLine();	
			}
			read_file.Close();
			// Records the footprint with start at the min offsets and end at the max offsets in
			// the rotation's direction, so later overlap checks can see it.
			if (plan_area_objs != null) {
				if(rot_num == 0)	plan_area_objs.Add (new PlanObjArea (new Vector3 (set_pos.x - min_x, set_pos.y + min_y, set_pos.z - min_z), new Vector3 (set_pos.x - max_x, set_pos.y + max_y, set_pos.z - max_z)));
				if(rot_num == 1)	plan_area_objs.Add (new PlanObjArea (new Vector3 (set_pos.x - min_z, set_pos.y + min_y, set_pos.z + min_x), new Vector3 (set_pos.x - max_z, set_pos.y + max_y, set_pos.z + max_x)));
				if(rot_num == 2)	plan_area_objs.Add (new PlanObjArea (new Vector3 (set_pos.x + min_x, set_pos.y + min_y, set_pos.z + min_z), new Vector3 (set_pos.x + max_x, set_pos.y + max_y, set_pos.z + max_z)));
				if(rot_num == 3)	plan_area_objs.Add (new PlanObjArea (new Vector3 (set_pos.x + min_z, set_pos.y + min_y, set_pos.z - min_x), new Vector3 (set_pos.x + max_z, set_pos.y + max_y, set_pos.z - max_x)));
			}
		}
	}

	//바이너리 데이터를 읽어 표시
	public static void LoadPlanFileBin(string fileName, Vector3 set_pos, bool is_air_fill, bool is_update, int rot_num, bool is_ground, bool is_check_area, 
	                                   bool is_gene_terrain, int up_space, int[] put_area)
	{
		// Binary plans give their sizes directly, so every minimum is 0 and each maximum is the
		// size; a 5 by 3 by 4 plan has set_dx 5, set_dy 3, set_dz 4 and 60 cells.
		fileName = LordevanDataManager.get_file_name (fileName, true);
		var temp_fpl = LordevanNbt.load_plan (fileName);
		
		var min_x = 0;
		var max_x = temp_fpl.x_size;
		var min_y = 0;
		var max_y = temp_fpl.y_size;
		var min_z = 0;
		var max_z = temp_fpl.z_size;
		
		// Applies the same anchor shift as the text reader for rotations that extend toward
		// smaller coordinates.
		if (is_gene_terrain) {
			if(rot_num == 0)  {	set_pos.x += max_x; set_pos.z += max_z;	}
			if(rot_num == 1)	set_pos.x += max_z;
			if(rot_num == 3)	set_pos.z += max_x;
		}

		// Rejected footprints return before anything is cleared or written.
		if (!is_put_enable_area(put_area, set_pos, min_x, min_z, max_x, max_z, rot_num, is_check_area, is_ground))
			return;
		
		var ground_block_offset = 0;
		if (is_ground) {
			ground_block_offset = get_gb_offset (rot_num, set_pos, min_x, min_y, min_z, max_x, max_y, max_z);
			max_y -= ground_block_offset;
			min_y -= ground_block_offset;
		}
		
		var set_dx = max_x - min_x;
		var set_dy = max_y - min_y;
		var set_dz = max_z - min_z;
		if(is_air_fill) 
		{
			if(rot_num == 0 ) 
				fill2 ((int)set_pos.x+min_x-set_dx, (int)set_pos.y+min_y, (int)set_pos.z+min_z-set_dz, (int)set_pos.x+min_x-1, (int)set_pos.y+min_y+set_dy+up_space, (int)set_pos.z+min_z-1, 0);
			else if(rot_num == 1)
				fill2 ((int)set_pos.x+min_x-set_dx, (int)set_pos.y+min_y, (int)set_pos.z+min_z+1, (int)set_pos.x+min_x-1, (int)set_pos.y+min_y+set_dy+up_space, (int)set_pos.z+min_z+set_dz, 0);
			else if(rot_num == 2)
				fill2 ((int)set_pos.x+min_x+1, (int)set_pos.y+min_y, (int)set_pos.z+min_z+1, (int)set_pos.x+min_x+set_dx, (int)set_pos.y+min_y+set_dy+up_space, (int)set_pos.z+min_z+set_dz, 0);
			else if(rot_num == 3) {
				if (set_dy != 0)
					fill2 ((int)set_pos.x+min_x+1, (int)set_pos.y+min_y, (int)set_pos.z+min_z-set_dz, (int)set_pos.x+min_x+set_dx, (int)set_pos.y+min_y+set_dy+up_space, (int)set_pos.z+min_z-1, 0);
				else
					fill2 ((int)set_pos.x+min_x+1, (int)set_pos.y+min_y, (int)set_pos.z+min_z-set_dz+1, (int)set_pos.x+min_x+set_dx+1, (int)set_pos.y+min_y+set_dy+up_space, (int)set_pos.z+min_z-1, 0); 
			}
		}
		var t_blocks = 0;
		var temp_index = 0;
		for (var x = 0; x < set_dx; x++) {
			for (var y = 0; y < set_dy; y++) {
				for (var z = 0; z < set_dz; z++) {
					// Reads cells in the x-major order that scan_area_bin writes, x*dy*dz + y*dz +
					// z.
					t_blocks = temp_fpl.blocks[x*set_dy*set_dz + y * set_dz + z];
					put_plan_blocks(x, y, z, t_blocks, set_pos, min_x, min_y, min_z, set_dx, set_dy, set_dz, rot_num, is_update, temp_index);
					temp_index++;
				}
			}
		}
		
		if (plan_area_objs != null) {
			if(rot_num == 0)	plan_area_objs.Add (new PlanObjArea (new Vector3 (set_pos.x - min_x, set_pos.y + min_y, set_pos.z - min_z), new Vector3 (set_pos.x - max_x, set_pos.y + max_y, set_pos.z - max_z)));
			if(rot_num == 1)	plan_area_objs.Add (new PlanObjArea (new Vector3 (set_pos.x - min_z, set_pos.y + min_y, set_pos.z + min_x), new Vector3 (set_pos.x - max_z, set_pos.y + max_y, set_pos.z + max_x)));
			if(rot_num == 2)	plan_area_objs.Add (new PlanObjArea (new Vector3 (set_pos.x + min_x, set_pos.y + min_y, set_pos.z + min_z), new Vector3 (set_pos.x + max_x, set_pos.y + max_y, set_pos.z + max_z)));
			if(rot_num == 3)	plan_area_objs.Add (new PlanObjArea (new Vector3 (set_pos.x + min_z, set_pos.y + min_y, set_pos.z - min_x), new Vector3 (set_pos.x + max_z, set_pos.y + max_y, set_pos.z - max_x)));
		}
	}

	//계획 블럭을 배치, 공기 블럭은 채워지지 않음
	public static void put_plan_blocks (int x, int y, int z, int b_type, Vector3 set_pos, int min_x, int min_y, int min_z, int x_size, int y_size, int z_size, int rot_num, bool is_update, int index) {

		// A stored id packs a rotation in its ten-thousands digit and a block type below it, so
		// 20005 is type 5 with rotation 2. Rot 0 turns the stored rotation by two steps, rot 1 by
		// three, rot 3 by one, and rot 2 keeps it; at rot 3, 20005 becomes 30005. Types that
		// lordevan_block_util.is_rotatable rejects get rotation 0.
		var b_rot = convert_bk_id (b_type) / 10000;
		if( rot_num == 0 )
		{ 
			if (b_rot == 0)	b_rot = 2;
			else if (b_rot == 1)	b_rot = 3;
			else if (b_rot == 2)	b_rot = 0;
			else if (b_rot == 3)	b_rot = 1;
			if (!lordevan_block_util.is_rotatable(convert_bk_id(b_type)))	b_rot = 0;
			// Rot 0 flips x and z around the anchor: plan cell (x, y, z) lands at (anchor.x +
			// min_x - x, anchor.y + min_y + y, anchor.z + min_z - z).
			setBlock ((int)((-x) + set_pos.x + min_x), (int)(y + set_pos.y + min_y), (int)((-z) + set_pos.z + min_z), (short)(convert_bk_id(b_type % 10000) + (b_rot * 10000)));				
		}else	if( rot_num == 1 )
		{
			if (b_rot == 0)	b_rot = 3;
			else if (b_rot == 1)	b_rot = 0;
			else if (b_rot == 2)	b_rot = 1;
			else if (b_rot == 3)	b_rot = 2;
			if (!lordevan_block_util.is_rotatable(convert_bk_id(b_type)))	b_rot = 0;
			// Rot 1 swaps the axes: the plan's z runs toward smaller world x and the plan's x runs
			// along world z.
			setBlock ((int)((-z) + set_pos.x + min_x), (int)(y + set_pos.y + min_y), (int)(x + set_pos.z + min_z), (short)(convert_bk_id(b_type % 10000) + (b_rot * 10000)));				
		}else	if( rot_num == 2 ) 
		{
			if (!lordevan_block_util.is_rotatable(convert_bk_id(b_type)))	b_rot = 0;
			setBlock ((int)(x + set_pos.x + min_x), (int)(y + set_pos.y + min_y), (int)(z + set_pos.z + min_z), (short)(convert_bk_id(b_type % 10000) + (b_rot * 10000)));				
		}else	if( rot_num == 3 )
		{ 
			if (b_rot == 0)	b_rot = 1;
			else if (b_rot == 1)	b_rot = 2;
			else if (b_rot == 2)	b_rot = 3;
			else if (b_rot == 3)	b_rot = 0;
			if (!lordevan_block_util.is_rotatable(convert_bk_id(b_type)))	b_rot = 0;
			// Rot 3 sends the plan's z along world x and the plan's x toward smaller world z.
			setBlock ((int)(z + set_pos.x + min_x), (int)(y + set_pos.y + min_y), (int)((-x) + set_pos.z + min_z), (short)(convert_bk_id(b_type % 10000) + (b_rot * 10000)));				
		}
		
		// Zero sizes are raised to 1 so the modulo tests below never divide by zero.
		if (x_size == 0)	x_size++;
		if (y_size == 0)	y_size++;
		if (z_size == 0)	z_size++;
		
		var temp_cp = Vector3.zero;
		Chunk temp_chunk = null;
		var param_array = new float[4];
		if (is_update) {
			// Only a sample of cells refresh chunks: every sixth index and every multiple of any
			// size. Sizes 5, 3 and 4 refresh at indices 0, 3, 4, 5, 6, 8, 9, 10, 12 and onward.
			if(index % 6 == 0 || index % x_size == 0 || index % y_size == 0 || index % z_size == 0) {
				// The chunk is found from the unrotated offset x + anchor, while param_array below
				// uses signs that depend on the rotation.
				temp_cp = get_chunk_pos (new Vector3 (x+set_pos.x+min_x, y+set_pos.y+min_y, z+set_pos.z+min_z));
				temp_chunk = getChunk ((int)temp_cp.x, (int)temp_cp.y, (int)temp_cp.z);
				// An empty chunk slot or a position with no region ends the call.
				if (temp_chunk == null)	return;
				temp_chunk.needItemUpdate = true;
				temp_chunk.needBlockUpdate = true;
				temp_chunk.needWaterUpdate = true;
				
				// update_next_chunks reads only entries 1 to 3; entry 0 stays 0.
				param_array[1] = x + set_pos.x + min_x;
				param_array[2] = y + set_pos.y + min_y;
				param_array[3] = z + set_pos.z + min_z;
				if( rot_num == 0 )
				{
					param_array[1] = -x + set_pos.x + min_x;
					param_array[2] = y + set_pos.y + min_y;
					param_array[3] = -z + set_pos.z + min_z;
				} else if( rot_num == 1 )
				{
					param_array[1] = -x + set_pos.x + min_x;
					param_array[2] = y + set_pos.y + min_y;
					param_array[3] = z + set_pos.z + min_z;
				} else if( rot_num == 2 ) 
				{
					param_array[1] = x + set_pos.x + min_x;
					param_array[2] = y + set_pos.y + min_y;
					param_array[3] = z + set_pos.z + min_z;
				} else if( rot_num == 3 )
				{
					param_array[1] = x + set_pos.x + min_x;
					param_array[2] = y + set_pos.y + min_y;
					param_array[3] = -z + set_pos.z + min_z;
				}
				
				// Refreshes chunks 8 blocks away around the cell, with the water flag on and
				// item-only mode off.
				update_next_chunks(temp_cp, param_array, true, false, 8);
			}
		}
	}
	
	//지정된 영역이 특정 영역에 속하는지 검사 (p_min_x, p_max_x, p_min_z, p_max_z)
	public static bool is_include_in_area(int[] put_area, int p_min_x, int p_max_x, int p_min_z, int p_max_z ) {
		
		// A first entry of -1 accepts any area; otherwise the area types at all four corners must
		// appear in put_area, so {1, 2} accepts corners of types 1, 2, 2 and 1 but rejects the
		// footprint if any corner is 4.
		if (put_area != null && put_area [0] == -1)
			return true;
		if (check_area(put_area, get_area_type(p_min_x, p_min_z))
		     && check_area(put_area, get_area_type(p_max_x, p_min_z))
		     && check_area(put_area, get_area_type(p_min_x, p_max_z))
		     && check_area(put_area, get_area_type(p_max_x, p_max_z)))
			return true;
		return false;
	}
	
	public static bool check_area(int[] put_area, int p_area) {
		
		for (var i = 0; i < put_area.Length; i++) {
			if (put_area [i] == p_area)
				return true;
		}
		return false;
	}
	
	//블럭 치환
	public static int convert_bk_id(int id)
	{
		// Returns the id unchanged, so ids pass through put_plan_blocks as stored.
		return id;
	}
	
	//차일드 청크 업데이트
	public static void update_next_chunks (Vector3 chunk_pos, float[] param, bool is_water_update, bool is_item_update, int c_dis) {
		
		//블럭 면에 맞춰서 차일드 청크를 갱신한다. 전부 갱신하면 너무 느려짐
		if(Mathf.Floor(param[1] + 1) - c_dis >= 0) {
			// Probes up to 22 offsets of plus or minus c_dis around the block at param + 1, the
			// same +1 shift getCurrentBlock uses, and skips any probe that would leave the world.
			// Each probe refreshes the chunk that holds it; for a block at x 2 with c_dis 8,
			// floor(3) - 8 is below 0, so every negative-x probe is skipped.
			update_next_chunk (chunk_pos, param[1]+1, param[2]+1, param[3]+1, -c_dis, 0, 0, is_water_update, is_item_update);
			if(Mathf.Floor(param[2] + 1) - c_dis >= 0)	{
				update_next_chunk (chunk_pos, param[1]+1, param[2]+1, param[3]+1, -c_dis, -c_dis, 0, is_water_update, is_item_update);				
				if(Mathf.Floor(param[3] + 1) - c_dis >= 0)	
					update_next_chunk (chunk_pos, param[1]+1, param[2]+1, param[3]+1, -c_dis, -c_dis, -c_dis, is_water_update, is_item_update);
				if(Mathf.Floor(param[3] + 1) + c_dis <= CHUNKSZ * CHUNKMAX * FLDMAX)	
					update_next_chunk (chunk_pos, param[1]+1, param[2]+1, param[3]+1, -c_dis, -c_dis, c_dis, is_water_update, is_item_update);
			}
			if(Mathf.Floor(param[2] + 1) + c_dis <= CHUNKSZ * CHUNKVMAX)	{ 
				update_next_chunk (chunk_pos, param[1]+1, param[2]+1, param[3]+1, -c_dis, c_dis, 0, is_water_update, is_item_update);
				if(Mathf.Floor(param[3] + 1) - c_dis >= 0)	
					update_next_chunk (chunk_pos, param[1]+1, param[2]+1, param[3]+1, -c_dis, c_dis, -c_dis, is_water_update, is_item_update);
				if(Mathf.Floor(param[3] + 1) + c_dis <= CHUNKSZ * CHUNKMAX * FLDMAX)	
					update_next_chunk (chunk_pos, param[1]+1, param[2]+1, param[3]+1, -c_dis, c_dis, c_dis, is_water_update, is_item_update);
			}
		}
		
		// The positive-x probes mirror the negative-x group above, bounded by the world width.
		if(Mathf.Floor(param[1] + 1) + c_dis <= CHUNKSZ * CHUNKMAX * FLDMAX) {
			update_next_chunk (chunk_pos, param[1]+1, param[2]+1, param[3]+1, c_dis, 0, 0, is_water_update, is_item_update);
			if(Mathf.Floor(param[2] + 1) - c_dis >= 0)	{
				update_next_chunk (chunk_pos, param[1]+1, param[2]+1, param[3]+1, c_dis, -c_dis, 0, is_water_update, is_item_update);
				if(Mathf.Floor(param[3] + 1) - c_dis >= 0)	
					update_next_chunk (chunk_pos, param[1]+1, param[2]+1, param[3]+1, c_dis, -c_dis, -c_dis, is_water_update, is_item_update);
				if(Mathf.Floor(param[3] + 1) + c_dis <= CHUNKSZ * CHUNKMAX * FLDMAX)
					update_next_chunk (chunk_pos, param[1]+1, param[2]+1, param[3]+1, c_dis, -c_dis, c_dis, is_water_update, is_item_update);
			}
			if(Mathf.Floor(param[2] + 1) + c_dis <= CHUNKSZ * CHUNKVMAX)	{ 
				update_next_chunk (chunk_pos, param[1]+1, param[2]+1, param[3]+1, c_dis, c_dis, 0, is_water_update, is_item_update);
				if(Mathf.Floor(param[3] + 1) - c_dis >= 0)	
					update_next_chunk (chunk_pos, param[1]+1, param[2]+1, param[3]+1, c_dis, c_dis, -c_dis, is_water_update, is_item_update);
				if(Mathf.Floor(param[3] + 1) + c_dis <= CHUNKSZ * CHUNKMAX * FLDMAX)
					update_next_chunk (chunk_pos, param[1]+1, param[2]+1, param[3]+1, c_dis, c_dis, c_dis, is_water_update, is_item_update);
			}
		}
		
		// The probes that do not move on x cover the y offsets with and without a z offset.
		if(Mathf.Floor(param[2] + 1) - c_dis >= 0)	{
			update_next_chunk (chunk_pos, param[1]+1, param[2]+1, param[3]+1, 0, -c_dis, 0, is_water_update, is_item_update);
			if(Mathf.Floor(param[3] + 1) - c_dis >= 0)	
				update_next_chunk (chunk_pos, param[1]+1, param[2]+1, param[3]+1, 0, -c_dis, -c_dis, is_water_update, is_item_update);
			if(Mathf.Floor(param[3] + 1) + c_dis <= CHUNKSZ * CHUNKMAX * FLDMAX)
				update_next_chunk (chunk_pos, param[1]+1, param[2]+1, param[3]+1, 0, -c_dis, c_dis, is_water_update, is_item_update);
		}
		if(Mathf.Floor(param[2] + 1) + c_dis <= CHUNKSZ * CHUNKVMAX)	{ 
			update_next_chunk (chunk_pos, param[1]+1, param[2]+1, param[3]+1, 0, c_dis, 0, is_water_update, is_item_update);
			if(Mathf.Floor(param[3] + 1) - c_dis >= 0)	
				update_next_chunk (chunk_pos, param[1]+1, param[2]+1, param[3]+1, 0, c_dis, -c_dis, is_water_update, is_item_update);
			if(Mathf.Floor(param[3] + 1) + c_dis <= CHUNKSZ * CHUNKMAX * FLDMAX)
				update_next_chunk (chunk_pos, param[1]+1, param[2]+1, param[3]+1, 0, c_dis, c_dis, is_water_update, is_item_update);
		}
		// The two z-only probes complete the set; pure x offsets combined with z offsets alone are
		// not probed.
		if(Mathf.Floor(param[3] + 1) - c_dis >= 0)	
			update_next_chunk (chunk_pos, param[1]+1, param[2]+1, param[3]+1, 0, 0, -c_dis, is_water_update, is_item_update);
		if(Mathf.Floor(param[3] + 1) + c_dis <= CHUNKSZ * CHUNKMAX*FLDMAX)
			update_next_chunk (chunk_pos, param[1]+1, param[2]+1, param[3]+1, 0, 0, c_dis, is_water_update, is_item_update);
		
	}
	
	//청크 업데이트
	public static void update_next_chunk (Vector3 p_chunk_pos, float p_x, float p_y, float p_z, float x_offset, float y_offset, float z_offset, bool is_water_update, bool is_item_update) {
		
		// get_chunk_pos clamps, so a probe just past the world edge resolves to the edge chunk
		// instead of failing.
		var cur_pos = get_chunk_pos (new Vector3 (Mathf.Floor (p_x) + x_offset, Mathf.Floor (p_y) + y_offset, Mathf.Floor (p_z) + z_offset));
		var cur_chunk = getChunk ((int)cur_pos.x, (int)cur_pos.y, (int)cur_pos.z);
		if (cur_chunk == null)
			return;
		
		//형제 청크가 아닌 경우 갱신
		if (p_chunk_pos.x != cur_pos.x || p_chunk_pos.y != cur_pos.y || p_chunk_pos.z != cur_pos.z) {
			if(is_item_update)	cur_chunk.needItemUpdate = true;
			else {
				cur_chunk.needBlockUpdate = true;
				cur_chunk.needItemUpdate = true;
			}
			if(is_water_update)
				cur_chunk.needWaterUpdate = true;
		}

		// Every probed chunk, including the edited block's own chunk, gets priority 1 and its
		// region marked for update, but only chunks other than the block's own get rebuild flags.
		cur_chunk.update_priority = 1;
		flds [cur_chunk.f_x, cur_chunk.f_z].need_update = true;
	}
	
	//블럭이 파괴되었을 때, 파괴된 블럭 위치 반환
	public static Vector3 get_damage_block_pos(float[] param) {
		
		// Uses param[1..3] as a hit point and takes the first axis whose coordinate is a whole
		// number as the face that was hit. On that axis the result is floor(v) or floor(v)+1,
		// chosen by whether the +1-shifted cell is solid and whether param[0] is at least 0, or
		// edit mode has block_mode 1; the other axes use floor(v)+1.
		var result = Vector3.zero;
		var block = getBlock ((int)Mathf.Floor (param[1] + 1), (int)Mathf.Floor (param[2] + 1), (int)Mathf.Floor (param[3] + 1));
		var is_solid = block != 0 && block != 8 && !lordevan_block_util.is_object(block);
		// Hit (5.0, 3.4, 7.2) on a solid cell with param[0] -1 outside edit mode gives (5, 4, 8);
		// with param[0] 0 it gives (6, 4, 8).
		var is_front = param[0] >= 0 || (FmStatSharp.is_edit_mode && (FmStatSharp.block_mode == 1));
		//결과 반환(블럭 삭제 후 필요)
		if (Mathf.Floor (param[1]) == param[1]) {
			if (is_solid) {
				if (is_front)
					result = new Vector3 (Mathf.Floor (param[1] + 1), Mathf.Floor (param[2] + 1), Mathf.Floor (param[3] + 1));
				else
					result = new Vector3 (Mathf.Floor (param[1]), Mathf.Floor (param[2] + 1), Mathf.Floor (param[3] + 1));
			} else {
				if (is_front)
					result = new Vector3 (Mathf.Floor (param[1]), Mathf.Floor (param[2] + 1), Mathf.Floor (param[3] + 1));
				else
					result = new Vector3 (Mathf.Floor (param[1] + 1), Mathf.Floor (param[2] + 1), Mathf.Floor (param[3] + 1));
			}
		} else if (Mathf.Floor (param[2]) == param[2]) {
			if (is_solid) {
				if (is_front)
					result = new Vector3 (Mathf.Floor (param[1] + 1), Mathf.Floor (param[2] + 1), Mathf.Floor (param[3] + 1));
				else
					result = new Vector3 (Mathf.Floor (param[1] + 1), Mathf.Floor (param[2]), Mathf.Floor (param[3] + 1));
			} else {
				if (is_front)
					result = new Vector3 (Mathf.Floor (param[1] + 1), Mathf.Floor (param[2]), Mathf.Floor (param[3] + 1));
				else
					result = new Vector3 (Mathf.Floor (param[1] + 1), Mathf.Floor (param[2] + 1), Mathf.Floor (param[3] + 1));
			}
		} else if (Mathf.Floor (param[3]) == param[3]) {
			if (is_solid) {
				if (is_front)
					result = new Vector3 (Mathf.Floor (param[1] + 1), Mathf.Floor (param[2] + 1), Mathf.Floor (param[3] + 1));
				else
					result = new Vector3 (Mathf.Floor (param[1] + 1), Mathf.Floor (param[2] + 1), Mathf.Floor (param[3]));
			} else {
				if (is_front)
					result = new Vector3 (Mathf.Floor (param[1] + 1), Mathf.Floor (param[2] + 1), Mathf.Floor (param[3]));
				else
					result = new Vector3 (Mathf.Floor (param[1] + 1), Mathf.Floor (param[2] + 1), Mathf.Floor (param[3] + 1));
			}
		} else {
			// With no whole-number coordinate the cell after the +1 shift on every axis is
			// returned.
			result = new Vector3 (Mathf.Floor (param[1] + 1), Mathf.Floor (param[2] + 1), Mathf.Floor (param[3] + 1));
		}
		return result;
	}

	//청크의 모서리에 해당되는 경우 인접한 청크를 업데이트
	public static void update_edge_chunk (Chunk p_chunk) {

		// Only chunks on a region border refresh across it: a chunk with chx 0 in a region with
		// f_x above 0 flags the matching chunk of region f_x-1, and corner chunks also flag the
		// diagonal region. With CHUNKMAX 5, chunk chx 0, chz 4 in region (1, 0) flags the x-1
		// neighbour and, when FLDMAX is at least 2, the (x-1, z+1) diagonal.
		if (p_chunk.f_x > 0 && p_chunk.chx == 0) {
			//서
			update_offset_chunk (p_chunk, -1, 0);
			if (p_chunk.f_z > 0 && p_chunk.chz == 0)	update_offset_chunk (p_chunk, -1, -1);
			if (p_chunk.f_z < FLDMAX - 1 && p_chunk.chz == CHUNKMAX - 1)	update_offset_chunk (p_chunk, -1, +1);
		}
		//동
		if (p_chunk.f_x < FLDMAX - 1 && p_chunk.chx == CHUNKMAX - 1) {
			update_offset_chunk (p_chunk, 1, 0);
			if (p_chunk.f_z > 0 && p_chunk.chz == 0)	update_offset_chunk (p_chunk, +1, -1);
			if (p_chunk.f_z < FLDMAX - 1 && p_chunk.chz == CHUNKMAX - 1)	update_offset_chunk (p_chunk, +1, +1);
		}
		//남 및 북
		if (p_chunk.f_z > 0 && p_chunk.chz == 0)	update_offset_chunk (p_chunk, 0, -1);
		if (p_chunk.f_z < FLDMAX - 1 && p_chunk.chz == CHUNKMAX - 1)	update_offset_chunk (p_chunk, 0, +1);
	}
	
	//ox와 oz 간격 설정 후 차일드 청크 업데이트
	public static void update_offset_chunk(Chunk p_chunk, int ox, int oz) {

		// Builds global chunk coordinates from the local chx plus f_x*CHUNKMAX and moves one
		// chunk; chx 0 in region 1 with CHUNKMAX 5 and ox -1 gives global 4, the last chunk of
		// region 0. An empty slot or a position outside the world returns without flagging.
		var temp_chunk = getChunk (p_chunk.chx + p_chunk.f_x * CHUNKMAX + ox, p_chunk.chy, p_chunk.chz + p_chunk.f_z * CHUNKMAX + oz);
		if(temp_chunk == null)
			return;
		temp_chunk.needBlockUpdate = true;
		temp_chunk.needWaterUpdate = true;
		temp_chunk.needItemUpdate = true;
		// The neighbour region's need_update is set so its flagged chunk gets picked up.
		flds[p_chunk.f_x + ox, p_chunk.f_z + oz].need_update = true;
	}
}
