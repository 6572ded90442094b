#pragma warning disable 109
using System;
using UnityEngine;
using System.Collections;
[System.Serializable]
public class CharScript : MonoBehaviour {
    public Vector3 toShift;
    public GameObject simpleCubePrefab = null;
    /// <summary>
    /// Each of these six fields holds one clone that Start creates and parents to this transform.
    /// They stay null until Start runs with simpleCubePrefab assigned.
    /// </summary>
    public GameObject rightHand = null;
    public GameObject leftHand = null;
    public GameObject head = null;
    public GameObject rightLeg = null;
    public GameObject leftLeg = null;
    public GameObject body = null;
    /// <summary>
    /// Update touches the child named CubeRightHand only when this is true.
    /// </summary>
    public bool isBody;
    /// <summary>
    /// Sets every normal of the mesh to the same upward vector (0, 0.5, 0), so shading no longer
    /// depends on which way a face points. The array is edited and then assigned back, because
    /// Mesh.normals hands out a copy.
    /// </summary>
    public virtual void adjustNormals(Mesh mesh) {
        Vector3[] _normals = mesh.normals;
        for (int normI = 0; (normI < _normals.Length); normI++) {
            _normals[normI] = new Vector3(0, 0.5f, 0);
        }
        mesh.normals = _normals;
    }
    /// <summary>
    /// Writes one face's four UV corners into the uv array in place. The four index arguments must
    /// be valid indices into uv.
    /// </summary>
    public virtual void charbaseUV(int ind, Vector2[] uv, int uviLD, int uviRD, int uviLU, int uviRU) {
        // The atlas is a 4 by 4 grid, so each cell spans a quarter of the texture in U and in V.
        float charsN = 0.25f;
        // Each corner is inset by 0.01 so that sampling stays off the edges of neighbouring cells.
        float con = 0.01f;
        // Cells are numbered row by row from the top left. For ind 13, uvY is 3 and uvX is 1, so U
        // runs from 0.26 to 0.49 and V runs from 0.01 to 0.24, which is the bottom row.
        int uvY = (ind / 4);
        int uvX = (ind % 4);
        // LD and RD get the lower V edge, and LU and RU get the upper one. The order in which the
        // caller passes vertex indices decides which corner lands where, so swapping arguments
        // rotates or mirrors the image on that face.
        uv[uviLD] = new Vector2(uvX * charsN + con, 1f - uvY * charsN - (charsN - con));
        uv[uviRD] = new Vector2(uvX * charsN + (charsN - con), 1f - uvY * charsN - (charsN - con));
        uv[uviLU] = new Vector2(uvX * charsN + con, 1f - uvY * charsN - con);
        uv[uviRU] = new Vector2(uvX * charsN + (charsN - con), 1f - uvY * charsN - con);
        if ((ind == 1) || (ind == 0)) {
            print(string.Empty + uv[uviLD] + "," + uv[uviRD] + "," + uv[uviLU] + "," + uv[uviRU]);
        }
    }
    /// <summary>
    /// Puts one atlas cell on all six faces of a cube mesh.
    /// </summary>
    public virtual void charbaseUVall(Mesh mesh, int ind) {
        // Each call names the four vertex slots of one face of the prefab's cube mesh. The indices
        // reach 23, so the mesh needs at least 24 UVs.
        Vector2[] _uvs = mesh.uv;
        charbaseUV(ind, _uvs, 0, 1, 2, 3);
        charbaseUV(ind, _uvs, 7, 6, 11, 10);
        charbaseUV(ind, _uvs, 16, 18, 19, 17);
        charbaseUV(ind, _uvs, 22, 20, 21, 23);
        charbaseUV(ind, _uvs, 9, 5, 8, 4);
        charbaseUV(ind, _uvs, 12, 13, 14, 15);
        // Assigning the array back is what applies the edits, since mesh.uv returned a copy.
        mesh.uv = _uvs;
    }
    /// <summary>
    /// Builds a blocky figure from six clones of simpleCubePrefab. Each clone gets a local offset
    /// and scale, flat upward normals and atlas UVs. This object's own mesh is cleared before the
    /// prefab check, so only the children ever render.
    /// </summary>
    public virtual void Start() {
        MeshFilter filter = ((MeshFilter)(gameObject.GetComponent(typeof(MeshFilter))));
        Mesh mesh = filter.mesh;
        mesh.Clear();
        if ((simpleCubePrefab == null)) {
            return;
        }
        // Children inherit this scale, so the whole figure is drawn at half size and the local
        // offsets below are measured in that halved space.
        transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        print("charscript start: rot:" + transform.rotation);
        Mesh m = null;
        Vector2[] _uvs = null;
        // Setting parent keeps the clone's world pose, so localPosition must be set afterwards to
        // place it relative to this object.
        body = ((GameObject)(UnityEngine.MonoBehaviour.Instantiate(simpleCubePrefab, transform.position, transform.rotation)));
        body.transform.parent = transform;
        body.transform.localPosition = new Vector3(0, 0, 0);
        // The body is a unit cube thinned to 0.7 in depth at the origin. The arms sit at x ±0.7,
        // the head at y 1, and the legs at x ±0.3 and y -1, all in local space.
        body.transform.localScale = new Vector3(1, 1, 0.7f);
        // MeshFilter.mesh gives this clone its own mesh instance, so the edits below do not change
        // the prefab's shared mesh.
        m = ((MeshFilter)(body.GetComponent(typeof(MeshFilter)))).mesh;
        adjustNormals(m);
        // Cell 12, the first cell of the bottom row, covers all body faces. The limbs use cell 13.
        charbaseUVall(m, 12);
        rightHand = ((GameObject)(UnityEngine.MonoBehaviour.Instantiate(simpleCubePrefab, transform.position, transform.rotation)));
        rightHand.transform.parent = transform;
        rightHand.transform.localPosition = new Vector3(0.7f, 0, 0);
        rightHand.transform.localScale = new Vector3(0.3f, 1, 0.3f);
        m = ((MeshFilter)(rightHand.GetComponent(typeof(MeshFilter)))).mesh;
        adjustNormals(m);
        charbaseUVall(m, 13);
        leftHand = ((GameObject)(UnityEngine.MonoBehaviour.Instantiate(simpleCubePrefab, transform.position, transform.rotation)));
        leftHand.transform.parent = transform;
        leftHand.transform.localPosition = new Vector3(-0.7f, 0, 0);
        leftHand.transform.localScale = new Vector3(0.3f, 1, 0.3f);
        m = ((MeshFilter)(leftHand.GetComponent(typeof(MeshFilter)))).mesh;
        adjustNormals(m);
        charbaseUVall(m, 13);
        head = ((GameObject)(UnityEngine.MonoBehaviour.Instantiate(simpleCubePrefab, transform.position, transform.rotation)));
        head.transform.parent = transform;
        head.transform.localPosition = new Vector3(0, 1, 0);
        head.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        m = ((MeshFilter)(head.GetComponent(typeof(MeshFilter)))).mesh;
        adjustNormals(m);
        // The head uses a different cell per face. With the same face order as charbaseUVall, the
        // first face gets cell 0, the second and fifth get 1, the third and fourth get 5, and the
        // sixth gets 4.
        _uvs = m.uv;
        charbaseUV(0, _uvs, 0, 1, 2, 3);
        charbaseUV(1, _uvs, 7, 6, 11, 10);
        charbaseUV(5, _uvs, 16, 18, 19, 17);
        charbaseUV(5, _uvs, 22, 20, 21, 23);
        charbaseUV(1, _uvs, 9, 5, 8, 4);
        charbaseUV(4, _uvs, 12, 13, 14, 15);
        m.uv = _uvs;
        rightLeg = ((GameObject)(UnityEngine.MonoBehaviour.Instantiate(simpleCubePrefab, transform.position, transform.rotation)));
        rightLeg.transform.parent = transform;
        rightLeg.transform.localPosition = new Vector3(0.3f, -1, 0);
        rightLeg.transform.localScale = new Vector3(0.4f, 1, 0.4f);
        m = ((MeshFilter)(rightLeg.GetComponent(typeof(MeshFilter)))).mesh;
        adjustNormals(m);
        charbaseUVall(m, 13);
        leftLeg = ((GameObject)(UnityEngine.MonoBehaviour.Instantiate(simpleCubePrefab, transform.position, transform.rotation)));
        leftLeg.transform.parent = transform;
        leftLeg.transform.localPosition = new Vector3(-0.3f, -1, 0);
        leftLeg.transform.localScale = new Vector3(0.4f, 1, 0.4f);
        m = ((MeshFilter)(leftLeg.GetComponent(typeof(MeshFilter)))).mesh;
        adjustNormals(m);
        charbaseUVall(m, 13);
    }
    /// <summary>
    /// Each frame, while isBody is true, writes a random value from 0 to 1 into the x component of
    /// the named child's world rotation quaternion. The other three components stay unchanged.
    /// </summary>
    public virtual void Update() {
        bool simulateBody = true;
        // Walks the direct children of this transform.
        foreach (Transform b in transform) {
        }
        if ((isBody == simulateBody)) {
            // Find with a plain name searches direct children only and yields null when none
            // match, which the next check handles.
            Transform rh = transform.Find("CubeRightHand");
            print((" rh:" + rh));
            if ((rh != null)) {
                print(("rh:name:" + this.name));
                float _xValue = UnityEngine.Random.value;
                Quaternion rotation = rh.rotation;
                rotation.x = _xValue;
                rh.rotation = rotation;
            }
        }
    }
}
[System.Serializable]
public class FPSCounterScript : MonoBehaviour {
    /// <summary>
    /// The number of real seconds averaged over before the text refreshes.
    /// </summary>
    public float updateInterval = 0.5f;
    /// <summary>
    /// Holds the real time at which the current averaging window began. frames counts Update calls
    /// since that moment.
    /// </summary>
    private double lastInterval;
    private int frames;
    private float fps;
    public GUIText fpsText = null;
    public virtual void Start() {
        // realtimeSinceStartup is unaffected by Time.timeScale, so the reading reflects real frame
        // rate.
        lastInterval = UnityEngine.Time.realtimeSinceStartup;
        frames = 0;
    }
    public virtual void Update() {
        frames++;
        float now = UnityEngine.Time.realtimeSinceStartup;
        // For example, 30 frames over 0.52 s give an fps of 57.69, shown as "FPS: 57.69", and the
        // window then restarts at now.
        if (now > lastInterval + updateInterval) {
            // frames is divided by a double, so this is floating-point division.
            fps = (float)(frames / (now - lastInterval));
            frames = 0;
            lastInterval = now;
            // fpsText must be assigned with a GUIText on it. It is only read on refresh frames.
            GUIText gt = (GUIText)fpsText.GetComponent("GUIText");
            gt.text = ("FPS: " + fps.ToString("f2"));
        }
    }
}
[System.Serializable]
public class HandNorm : MonoBehaviour {
    /// <summary>
    /// Finds the skinned mesh at each listed child path, recalculates its normals and raises every
    /// normal by 0.5 in y. It edits sharedMesh, so every renderer using that mesh asset sees the
    /// change.
    /// </summary>
    public virtual void Start() {
        float ShiftY = 0.5f;
        String[] paths = new string[] {
            "toolhand_1_animated/toolhand_board/Bone01"
        };
        Transform t;
        SkinnedMeshRenderer skinnedMeshRenderer;
        Mesh mesh;
        Vector3[] normals;
        Vector3[] newNormals;
        int i;
        for (int pathIndex = 0; pathIndex < paths.Length; pathIndex++) {
            t = transform.Find(paths[pathIndex]);
            // A missing path is logged and skipped, and the loop moves on.
            if ((t == null)) {
                print("hh null.name:" + paths[pathIndex]);
                continue;
            }
            print(("hh:" + t));
            skinnedMeshRenderer = ((SkinnedMeshRenderer)(t.GetComponent(typeof(SkinnedMeshRenderer))));
            mesh = skinnedMeshRenderer.sharedMesh;
            // Recalculating first makes the shift start from geometric normals, so running Start
            // again does not stack further offsets.
            mesh.RecalculateNormals();
            normals = mesh.normals;
            newNormals = new Vector3[normals.Length];
            for (i = 0; i < newNormals.Length; i++) {
                newNormals[i].x = mesh.normals[i].x;
                // For example, (0, -1, 0) becomes (0, -0.5, 0) and (1, 0, 0) becomes (1, 0.5, 0).
                // The results are not renormalized.
                newNormals[i].y = mesh.normals[i].y + ShiftY;
                newNormals[i].z = mesh.normals[i].z;
            }
            mesh.normals = newNormals;
        }
    }
}
[System.Serializable]
public class MakeSimpleObj : MonoBehaviour {
    public Material material = null;
    /// <summary>
    /// Builds a mesh of two crossed unit quads, one in the plane z = 0.5 and one in x = 0.5. Both
    /// show one cell of a 32 by 32 atlas.
    /// </summary>
    public virtual void Start() {
        // With no material assigned, the renderer's existing material is tinted white instead.
        if ((bool)material) renderer.material = material; 
        else renderer.material.color = Color.white;
        MeshFilter filter = ((MeshFilter)(gameObject.GetComponent(typeof(MeshFilter))));
        Mesh mesh = filter.mesh;
        mesh.Clear();
        Vector3[] vs = new Vector3[16];
        Vector2[] uv = new Vector2[16];
        int[] tri = new int[24];
        Vector3[] nor = new Vector3[16];
        vs[0] = new Vector3(0.0f, 0.0f, 0.5f);
        vs[1] = new Vector3(1.0f, 0.0f, 0.5f);
        vs[2] = new Vector3(1.0f, 1.0f, 0.5f);
        vs[3] = new Vector3(0.0f, 1.0f, 0.5f);
        vs[4] = new Vector3(0.5f, 0.0f, 0.0f);
        vs[5] = new Vector3(0.5f, 0.0f, 1.0f);
        vs[6] = new Vector3(0.5f, 1.0f, 1.0f);
        vs[7] = new Vector3(0.5f, 1.0f, 0.0f);
        // mgp is the grid size. Cell 256 gives col 0 and row 8, so baseU is 0 and baseV is 1 -
        // 8/32 - 1/32 = 0.71875.
        int mgp = 32;
        int ind = 256;
        int col = ind % mgp;
        int row = ind / mgp;
        float gpU = 1.0f / mgp;
        float baseU = col * gpU;
        float baseV = 1.0f - row * gpU - gpU;
        float con = 0.001f;
        print("u:" + baseU + " v:" + baseV + " col:" + col + " row:" + row);
        {
            uv[0] = new Vector2(baseU + con, baseV + con);
            uv[1] = new Vector2(baseU + gpU - con, baseV + con);
            uv[2] = new Vector2(baseU + gpU - con, baseV + gpU - con);
            uv[3] = new Vector2(baseU + con, baseV + gpU - con);
            // The second quad reuses the first quad's corner UVs, so both show the same cell.
            uv[4] = uv[0];
            uv[5] = uv[1];
            uv[6] = uv[2];
            uv[7] = uv[3];
        }
        float ShiftY = 0.3f;
        for (int i = 0; (i < 8); i++) {
            // All normals point straight up with length 0.3, so both quads are lit alike whichever
            // way they face.
            nor[i] = new Vector3(0, ShiftY, 0);
        }
        // Each quad is listed as two triangles in both windings (0,2,1 and 0,3,2, then 0,1,2 and
        // 0,2,3). This keeps it visible from both sides under back-face culling.
        tri[0] = 0;
        tri[1] = 2;
        tri[2] = 1;
        tri[3] = 0;
        tri[4] = 3;
        tri[5] = 2;
        tri[6] = 0;
        tri[7] = 1;
        tri[8] = 2;
        tri[9] = 0;
        tri[10] = 2;
        tri[11] = 3;
        tri[12] = 4;
        tri[13] = 6;
        tri[14] = 5;
        tri[15] = 4;
        tri[16] = 7;
        tri[17] = 6;
        tri[18] = 4;
        tri[19] = 5;
        tri[20] = 6;
        tri[21] = 4;
        tri[22] = 6;
        tri[23] = 7;
        // Vertices must be assigned before triangles, because Unity checks triangle indices
        // against the current vertex count.
        mesh.vertices = vs;
        mesh.uv = uv;
        mesh.triangles = tri;
        mesh.normals = nor;
    }
}
[System.Serializable]
public class MarkScript : MonoBehaviour {
    public float startAt;
    /// <summary>
    /// Records the real time at which this object started.
    /// </summary>
    public virtual void Start() {
        startAt = UnityEngine.Time.realtimeSinceStartup;
    }
    public virtual void Update() {
        // Destroys the whole game object once more than 10 real seconds have passed since Start,
        // whatever the time scale.
        if ((UnityEngine.Time.realtimeSinceStartup > (startAt + 10))) {
            UnityEngine.MonoBehaviour.Destroy(gameObject);
        }
    }
}
[System.Serializable]
public class Materials : MonoBehaviour {
    public object i = null;
    public virtual void Update() {
        // Vertical input moves the object along local x and horizontal input along local z, each
        // scaled by 1/5. Full input therefore moves 0.2 units per frame rather than per second.
        float x = Input.GetAxis("Horizontal");
        float y = Input.GetAxis("Vertical");
        transform.Translate((y / 5), 0, (x / 5));
    }
}
[System.Serializable]
public class MinecraftChar : MonoBehaviour {
    /// <summary>
    /// Applies the same recalculate-and-raise step as HandNorm to six layers. Every listed path
    /// must exist under this transform, since the result of Find is used without a check.
    /// </summary>
    public virtual void Start() {
        float ShiftY = 0.5f;
        String[] paths = new string[] {
            "minecraftchar_2mo/minecraftchar:Layer2",
            "minecraftchar_2mo/minecraftchar:Layer3",
            "minecraftchar_2mo/minecraftchar:Layer4",
            "minecraftchar_2mo/minecraftchar:Layer5",
            "minecraftchar_2mo/minecraftchar:Layer6",
            "minecraftchar_2mo/minecraftchar:Layer7"
        };
        Transform t;
        SkinnedMeshRenderer skinnedMeshRenderer;
        Mesh mesh;
        Vector3[] normals;
        Vector3[] newNormals;
        int i;
        for (int pathIndex = 0; pathIndex < paths.Length; pathIndex++) {
            t = transform.Find(paths[pathIndex]);
            skinnedMeshRenderer = ((SkinnedMeshRenderer)(t.GetComponent(typeof(SkinnedMeshRenderer))));
            mesh = skinnedMeshRenderer.sharedMesh;
            mesh.RecalculateNormals();
            normals = mesh.normals;
            newNormals = new Vector3[normals.Length];
            for (i = 0; i < newNormals.Length; i++) {
                newNormals[i].x = mesh.normals[i].x;
                newNormals[i].y = mesh.normals[i].y + ShiftY;
                newNormals[i].z = mesh.normals[i].z;
            }
            mesh.normals = newNormals;
        }
    }
}
[System.Serializable]
public class MinecraftCharBody : MonoBehaviour {
    /// <summary>
    /// Runs the same normal shift over five layers. Missing paths are logged and skipped.
    /// </summary>
    public virtual void Start() {
        float ShiftY = 0.5f;
        String[] paths = new string[] {
            "minecraftchar_body_3_animated/minecraftchar_body_3:Layer3",
            "minecraftchar_body_3_animated/minecraftchar_body_3:Layer4",
            "minecraftchar_body_3_animated/minecraftchar_body_3:Layer5",
            "minecraftchar_body_3_animated/minecraftchar_body_3:Layer6",
            "minecraftchar_body_3_animated/minecraftchar_body_3:Layer7"
        };
        Transform t;
        SkinnedMeshRenderer skinnedMeshRenderer;
        Mesh mesh;
        Vector3[] normals;
        Vector3[] newNormals;
        int i;
        for (int pathIndex = 0; pathIndex < paths.Length; pathIndex++) {
            t = transform.Find(paths[pathIndex]);
            if ((t == null)) {
                print("hh null.name:" + paths[pathIndex]);
                continue;
            }
            skinnedMeshRenderer = ((SkinnedMeshRenderer)(t.GetComponent(typeof(SkinnedMeshRenderer))));
            mesh = skinnedMeshRenderer.sharedMesh;
            mesh.RecalculateNormals();
            normals = mesh.normals;
            newNormals = new Vector3[normals.Length];
            for (i = 0; i < newNormals.Length; i++) {
                newNormals[i].x = mesh.normals[i].x;
                newNormals[i].y = mesh.normals[i].y + ShiftY;
                newNormals[i].z = mesh.normals[i].z;
            }
            mesh.normals = newNormals;
        }
    }
}
[System.Serializable]
public class NormalChanger : MonoBehaviour {
    /// <summary>
    /// Recalculates this object's mesh normals and raises each one by 0.5 in y. filter.mesh is this
    /// object's own instance, so other objects sharing the source mesh keep their normals.
    /// </summary>
    public virtual void Start() {
        MeshFilter filter = ((MeshFilter)(gameObject.GetComponent(typeof(MeshFilter))));
        Mesh mesh = filter.mesh;
        mesh.RecalculateNormals();
        Vector3[] normals = new Vector3[mesh.normals.Length];
        for (int i = 0; i < mesh.normals.Length; i++) {
            normals[i].x = mesh.normals[i].x;
            normals[i].y = (mesh.normals[i].y + 0.5f);
            normals[i].z = mesh.normals[i].z;
        }
        mesh.normals = normals;
    }
}
[System.Serializable]
public class ProceduralScript : MonoBehaviour {
    public Texture2D heightMap = null;
    public Material material = null;
    public Vector3 size;
    public ProceduralScript() {
        this.size = new Vector3(200, 30, 200);
    }
    /// <summary>
    /// Writes one unit cube's 8 corners, UVs and 36 triangle indices into shared arrays, starting
    /// at vertex slot vi and index slot ti. Triangle entries are absolute vertex indices, hence the
    /// vi offset. The caller must advance vi by 8 and ti by 36 per cube and size the arrays to fit.
    /// </summary>
    public virtual void makeCube(Vector3 basepos, Vector3[] vertices, Vector2[] uv, int vi, int[] triangles, int ti) {
        // Corner k takes y from bit 0, x from bit 1 and z from bit 2. For example, corner 5 is (0,
        // 1, 1) and corner 6 is (1, 0, 1).
        vertices[(vi + 0)] = (basepos + new Vector3(0, 0, 0));
        vertices[(vi + 1)] = (basepos + new Vector3(0, 1, 0));
        vertices[(vi + 2)] = (basepos + new Vector3(1, 0, 0));
        vertices[(vi + 3)] = (basepos + new Vector3(1, 1, 0));
        vertices[(vi + 4)] = (basepos + new Vector3(0, 0, 1));
        vertices[(vi + 5)] = (basepos + new Vector3(0, 1, 1));
        vertices[(vi + 6)] = (basepos + new Vector3(1, 0, 1));
        vertices[(vi + 7)] = (basepos + new Vector3(1, 1, 1));
        uv[(vi + 0)] = new Vector2(0, 0);
        uv[(vi + 1)] = new Vector2(0, 1);
        uv[(vi + 2)] = new Vector2(1, 0);
        uv[(vi + 3)] = new Vector2(1, 1);
        // The z = 1 corners take the UV of their z = 0 counterpart mirrored in both axes, because
        // the 8 corners are shared by all six faces.
        uv[(vi + 4)] = new Vector2(1, 1);
        uv[(vi + 5)] = new Vector2(1, 0);
        uv[(vi + 6)] = new Vector2(0, 0);
        uv[(vi + 7)] = new Vector2(0, 1);
        // Each group of six indices is one face, in this order: z = 0, z = 1, x = 0, x = 1, y = 0,
        // y = 1.
        triangles[(ti + 0)] = (vi + 0);
        triangles[(ti + 1)] = (vi + 1);
        triangles[(ti + 2)] = (vi + 2);
        triangles[(ti + 3)] = (vi + 1);
        triangles[(ti + 4)] = (vi + 3);
        triangles[(ti + 5)] = (vi + 2);
        triangles[(ti + 6)] = (vi + 4);
        triangles[(ti + 7)] = (vi + 6);
        triangles[(ti + 8)] = (vi + 5);
        triangles[(ti + 9)] = (vi + 5);
        triangles[(ti + 10)] = (vi + 6);
        triangles[(ti + 11)] = (vi + 7);
        triangles[(ti + 12)] = (vi + 5);
        triangles[(ti + 13)] = (vi + 1);
        triangles[(ti + 14)] = (vi + 0);
        triangles[(ti + 15)] = (vi + 0);
        triangles[(ti + 16)] = (vi + 4);
        triangles[(ti + 17)] = (vi + 5);
        triangles[(ti + 18)] = (vi + 2);
        triangles[(ti + 19)] = (vi + 3);
        triangles[(ti + 20)] = (vi + 6);
        triangles[(ti + 21)] = (vi + 3);
        triangles[(ti + 22)] = (vi + 7);
        triangles[(ti + 23)] = (vi + 6);
        triangles[(ti + 24)] = (vi + 0);
        triangles[(ti + 25)] = (vi + 2);
        triangles[(ti + 26)] = (vi + 6);
        triangles[(ti + 27)] = (vi + 0);
        triangles[(ti + 28)] = (vi + 6);
        triangles[(ti + 29)] = (vi + 4);
        triangles[(ti + 30)] = (vi + 1);
        triangles[(ti + 31)] = (vi + 5);
        triangles[(ti + 32)] = (vi + 3);
        triangles[(ti + 33)] = (vi + 5);
        triangles[(ti + 34)] = (vi + 7);
        triangles[(ti + 35)] = (vi + 3);
    }
    public virtual void Start() {
        if ((bool)material) renderer.material = material; 
        else renderer.material.color = Color.white;
        MeshFilter filter = ((MeshFilter)(gameObject.GetComponent(typeof(MeshFilter))));
        Mesh mesh = filter.mesh;
        mesh.Clear();
        // N is the number of cubes per axis. With N = 4 that makes 64 cubes, 512 vertices and 2304
        // triangle indices, well under the 65535-vertex limit of 16-bit index meshes.
        int N = 4;
        Vector3[] vertices = new Vector3[((N * N) * N) * 8];
        Vector2[] uv = new Vector2[((N * N) * N) * 8];
        int[] triangles = new int[((N * N) * N) * 36];
        int vi = 0;
        int ti = 0;
        for (int z = 0; z < N; z++) {
            for (int y = 0; y < N; y++) {
                for (int x = 0; x < N; x++) {
                    // Cubes sit 1.3 units apart, which leaves a 0.3 gap between unit cubes. x
                    // varies fastest, then y, then z.
                    makeCube(new Vector3((x * 1.3f), (y * 1.3f), (z * 1.3f)), vertices, uv, vi, triangles, ti);
                    vi += 8;
                    ti += 36;
                }
            }
        }
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        // Each cube has only 8 shared corners, so recalculated normals average across faces and
        // the edges shade smoothly.
        mesh.RecalculateNormals();
    }
    public virtual void Update() {
    }
}
[System.Serializable]
public class Unused : MonoBehaviour {
}
[System.Serializable]
public class WF : MonoBehaviour {
    /// <summary>
    /// Unity calls this after a camera renders. It draws one line in GL immediate mode from the
    /// origin to (10, 10, 0), with no material set here.
    /// </summary>
    public virtual void OnRenderObject() {
        GL.Begin(GL.LINES);
        Vector3 v0 = new Vector3(0, 0, 0);
        Vector3 v1 = new Vector3(10, 10, 0);
        GL.Vertex(v0);
        GL.Color(Color.white);
        GL.Vertex(v1);
        GL.Color(Color.white);
        GL.End();
    }
}
