/*
 * Builds a ribbon mesh behind a moving transform from a history of sampled points, with the newest
 * at index 0. Each LateUpdate drops expired points from the tail. It then adds a point if the
 * transform has moved or turned far enough from the last fixed point, or otherwise drags the head
 * point along. Finally it rebuilds vertices, colors and UVs, plus triangles when the point count
 * changed. Two meshes are filled on alternate frames and swapped into a child object's MeshFilter.
 * Turning emission off marks the head as a lead point, whose segment is later drawn degenerate so
 * a restarted trail does not join the old one.
 */
using UnityEngine;

public class BelvevexTrail : MonoBehaviour  {
	[SerializeField]
	protected Material	material;
	[SerializeField]
	protected bool		fadeOnDone = false;

	[SerializeField]
	protected Vector2	uvOffset = Vector3.zero;
	[SerializeField]
	protected Vector2	uvSize = Vector2.one;
	[SerializeField]
	protected bool		emit = true;
	[SerializeField]
	public    float		lifeTime = 1f;
	[SerializeField]
	public    float		maxAngle = 2f;
	[SerializeField]
	public    float		minVertexDistance = 0.1f;
	[SerializeField]
	public    float		maxVertexDistance = 1f;
	[SerializeField]
	public    float		optimizeAngleInterval = 0.1f;
	[SerializeField]
	public    float		optimizeDistanceInterval = 0.05f;
	[SerializeField]
	public    int			optimizeCount = 30;
	/// <summary>
	/// Caps the live point count and sizes the vertex arrays in Init, so changing it after Init
	/// does not resize them; it must not exceed the 100 slots of m_points.
	/// </summary>
	[SerializeField]
	public    int			maxPoints	= 10;
	[SerializeField]
	public    Color[]		colors;
	[SerializeField]
	public    float[]		widths;

	protected Material					instanceMaterial;
	protected GameObject				trailObj;
	protected Mesh						mesh;
	protected Vector3[]					vertices;
	protected Vector2[]					uvs;
	protected int[]						triangles;
	protected Color[]					meshColors;
	protected bool						m_bTriDirty = false;

	protected Vector3					m_vecPrevPos = Vector3.zero;
	protected bool						m_bDidMove = false;
	protected int						m_prevCount = 0;

	protected Transform					m_transform = null;
	protected MeshFilter				m_meshFilter = null;
	protected Transform					m_camTrans = null;
	protected Renderer					m_renderer = null;
	protected Mesh						m_meshA = null;
	protected Mesh						m_meshB = null;
	protected bool						m_bMeshA = true;

	[SerializeField]
	protected int						m_pointCnt = 0;
	protected Vector3					m_vecPos;
	protected Point						m_point;
	protected Point[]					m_points = new Point[100];
	protected Color						m_colorClear;
	/// <summary>
	/// Reciprocal of lifeTime, recomputed each LateUpdate; a point's age times this is 0 when new
	/// and 1 at expiry.
	/// </summary>
	protected float						lifeTimeRatio = 1f;
	[SerializeField]
	public bool							m_bLineBillboard = false;

	protected double					m_timeLastInsert = 0;

	public bool Emit {
		get {
			return emit;
		}
		set {
			emit = value;
			// Flagging the head lets the next emission start a separate segment instead of
			// bridging the gap.
			if( !emit && m_pointCnt > 0 ) {
				m_points[0].leadPoint = true;
			}
		}
	}

	void Awake() {
		Init();
	}

	public void Init() {
		m_transform = transform;
		if (Camera.main)
			m_camTrans = Camera.main.transform;
		m_colorClear = Color.clear;

		trailObj = new GameObject( "Trail" );
		trailObj.transform.parent = m_transform;
		trailObj.layer = gameObject.layer;
		trailObj.transform.localPosition = Vector3.zero;
		trailObj.transform.localRotation = Quaternion.identity;
		trailObj.transform.localScale = Vector3.one;

		m_meshFilter = trailObj.AddComponent( typeof( MeshFilter ) as System.Type ) as MeshFilter;
		mesh = m_meshFilter.mesh;

		m_renderer = trailObj.AddComponent( typeof( MeshRenderer ) as System.Type ) as Renderer;
		m_renderer.material = material;
		m_renderer.castShadows = false;
		m_renderer.receiveShadows = false;

		// Two vertices per point, and two triangles (six indices) per segment between consecutive
		// points.
		vertices = new Vector3[maxPoints * 2];
		uvs = new Vector2[maxPoints * 2];
		triangles = new int[(maxPoints-1)*6];
		meshColors = new Color[maxPoints*2];

		m_meshA = new Mesh();
		// The filter's own mesh becomes the second buffer, and both start with identical empty
		// data.
		m_meshB = mesh;
		
		m_meshA.Clear();
		m_meshA.vertices = vertices;
		m_meshA.colors = meshColors;
		m_meshA.uv = uvs;
		m_meshA.triangles = triangles;

		m_meshB.Clear();
		m_meshB.vertices = vertices;
		m_meshB.colors = meshColors;
		m_meshB.uv = uvs;
		m_meshB.triangles = triangles;

		m_meshA.RecalculateBounds();
		m_meshB.RecalculateBounds();
		m_meshA.RecalculateNormals();
		m_meshB.RecalculateNormals();

		m_vecPrevPos = m_transform.position;
	}

	void LateUpdate() {
		// Scans from the oldest point toward the head and stops at the first one still alive;
		// indices 0 and 1 are never removed, so at least two points remain once emitted.
		for( int i = m_pointCnt-1;i > 1;i-- ) {
			m_point = m_points[i];
			if( m_point == null || m_point.timeAlive > lifeTime ) {
				m_points[i] = null;
				m_pointCnt--;
			} else {
				break;
			}
		}
		// On each frame the count is above optimizeCount, the thresholds loosen and the limit
		// rises by one. Example with the defaults: 31 points give maxAngle 2.1, maxVertexDistance
		// 1.05 and optimizeCount 31.
		if( m_pointCnt > optimizeCount ) {
			maxAngle += optimizeAngleInterval;
			maxVertexDistance += optimizeDistanceInterval;
			optimizeCount++;
		}

		m_vecPos = m_transform.position;
		if( emit ) {
			// An empty trail starts with two points at the current pose, so a segment exists.
			if( m_pointCnt == 0 ) {
				insertPoint();
				insertPoint();
			}
			// A lead head means emission has resumed after a stop; two fresh points begin a new
			// segment and the old head moves to index 2.
			if( m_points[0].leadPoint ) {
				insertPoint();
				insertPoint();
			}
			bool wantInsert = false;
			// Index 1 is the newest fixed point, and index 0 is the head that follows the
			// transform.
			float distance = (m_points[1].position - m_vecPos).magnitude;
			// Within minVertexDistance nothing is added. Beyond maxVertexDistance a point is
			// wanted. In between, a point is wanted only when the rotation has turned by more than
			// maxAngle degrees.
			if( distance > minVertexDistance ) {
				if (distance > maxVertexDistance) {
					wantInsert = true;
				} else {
					float angle = Quaternion.Angle (m_transform.rotation, m_points [1].rotation);
					if (angle > maxAngle) {
						wantInsert = true;
					}
				}
				if( wantInsert ) {
					if( m_pointCnt < m_points.Length ) {
						insertPoint();
					}
				}
			}
			// Without an insert the head moves with the transform, stretching the newest segment.
			if( !wantInsert ) {
				m_points[0].update(m_transform);
			}
		} else if( m_pointCnt > 0 && !m_points[0].leadPoint ) {
			m_points[0].leadPoint = true;
		}

		// Fewer than two points cannot form a segment, so the renderer is hidden and no mesh is
		// built.
		if( m_pointCnt < 2 ) {
			m_renderer.enabled = false;
			return;
		}
		lifeTimeRatio = 1f / lifeTime;
		// When the count changes the indices are zeroed, so slots past the current segments become
		// degenerate triangles on vertex 0.
		if( m_pointCnt != m_prevCount ) {
			m_prevCount = m_pointCnt;
			m_bTriDirty = true;
			for( int i = 0;i < triangles.Length;i++ ) {
				triangles[i] = 0;
			}
		}
		UpdateMesh();
	}

	public void OnDestroy() {
		GameObject.Destroy(mesh);
		GameObject.Destroy(m_meshA);
		GameObject.Destroy (m_meshB);
		GameObject.Destroy (trailObj);
	}

	public void insertPoint() {
		// At capacity the oldest point is dropped before the shift, keeping the count at most
		// maxPoints.
		if( m_pointCnt >= maxPoints ) {
			m_points[m_pointCnt-1] = null;
			m_pointCnt--;
		}
		for( int i = m_pointCnt;i > 0;i-- ) {
			m_points[i] = m_points[i-1];
		}
		// The new head takes the transform's current position and rotation, with Time.time as its
		// creation time.
		m_points[0] = new Point( m_transform );
		m_pointCnt++;
		m_timeLastInsert = Time.time;
	}

	protected void UpdateMesh() {
		float d;
		float ratio,w;
		int x0,x1;
		float nt;
		Color c;
		Vector3 camPos = m_camTrans.position;
		Vector3 normal,bin;
		Vector3 p,n;
		// Reciprocal of the age span from the newest to the oldest point; it spreads U from 0 at
		// the head to 1 at the tail.
		float invTotalTime = 1f / (m_points[m_pointCnt-1].timeAlive-m_points[0].timeAlive);
		Quaternion q;
		int vidxL,vidxR;
		for( int i = 0;i < m_pointCnt;i++ ) {
			m_point = m_points[i];
			ratio = m_point.timeAlive * lifeTimeRatio;
			p = m_point.position;
			
			vidxL = i*2;
			vidxR = vidxL+1;

			if( colors.Length == 0 ) {
				c = BelvevexColor.Lerp( Color.white, m_colorClear, ratio );
			} else if( colors.Length == 1 ) {
				c = BelvevexColor.Lerp( colors[0], m_colorClear, ratio );
			} else if( colors.Length == 2 ) {
				c = BelvevexColor.Lerp( colors[0], colors[1], ratio );
			} else {
				// Mathf.Lerp clamps the ratio, so nt stays within the color indices. Example:
				// three colors at ratio 0.75 give nt 1.5, blending colors[1] and colors[2]
				// equally.
				nt = Mathf.Lerp(0,colors.Length-1,ratio);
				x0 = Mathf.FloorToInt(nt);
				x1 = Mathf.CeilToInt(nt);
				w = nt - x0;
				c = BelvevexColor.Lerp( colors[x0], colors[x1], w );
			}
			meshColors[vidxL] = c;
			meshColors[vidxR] = c;

			if( widths.Length == 0 ) {
				d = 1f;
			} else if( widths.Length == 1 ) {
				d = widths[0];
			} else if( widths.Length == 2 ) {
				d = Mathf.Lerp(	widths[0],widths[1],ratio );
			} else {
				// x0 is capped at the second-to-last index so x0+1 stays valid. Example: three
				// widths at ratio 1 give nt 2, x0 1 and w 1, which yields widths[2].
				nt = Mathf.Clamp01( ratio ) * (widths.Length-1);
				x0 = Mathf.Min( (int) Mathf.Floor( nt ), widths.Length-2 );
				w = Mathf.InverseLerp( x0, x0+1, nt );
				d = Mathf.Lerp( widths[x0],widths[x0+1],w );
			}
			// Points are stored in world space and converted into this transform's local space;
			// the trail object sits at identity under it, so these are mesh-local coordinates.
			Vector3 vp3 = m_transform.InverseTransformPoint( p );
			vertices[vidxL] = vp3;
			vertices[vidxR] = vp3;

			if( m_bLineBillboard ) {
				// The offset is perpendicular to both the view direction and the trail direction,
				// so the ribbon faces the camera; the first point takes its direction from the
				// next point.
				normal = camPos - p;
				if( i > 0 ) {
					bin = p - m_points[i-1].position;
				} else {
					bin = m_points[i+1].position - p;
				}
				Vector3 up = Vector3.Cross( normal, bin );
				n = up.normalized*d*0.5f;
				vertices[vidxL] += n;
				vertices[vidxR] -= n;
			} else {
				n = Vector3.zero;
				n.y = d*0.5f;
				// Rotates the local up offset by the point's rotation relative to the current
				// rotation, so the ribbon keeps the orientation each point was sampled with.
				q = Quaternion.Inverse(m_transform.rotation) * m_point.rotation;
				n = q * n;
				vertices[vidxL] -= n;
				vertices[vidxR] += n;
			}
			
			nt = (m_point.timeAlive-m_points[0].timeAlive) * invTotalTime;
			uvs[vidxL].x = nt * uvSize.x + uvOffset.x;
			uvs[vidxL].y = uvOffset.y;
			uvs[vidxR].x = uvs[vidxL].x;
			uvs[vidxR].y = uvSize.y + uvOffset.y;
			
			if( i > 0 ) {
				// Segment i-1 joins vertex pair i-1 to pair i through six indices.
				int ti = (i-1) * 6;
				int idx = i*2;
				// A lead point gets degenerate triangles that use only its own vertices, which
				// leaves a gap before it.
				if( m_point.leadPoint ) {
					triangles[ti + 0] = idx;
					triangles[ti + 1] = idx + 1;
					triangles[ti + 2] = idx;

					triangles[ti + 3] = idx + 1;
					triangles[ti + 4] = idx;
					triangles[ti + 5] = idx + 1;
				} else {
					triangles[ti + 0] = idx - 2;
					triangles[ti + 1] = idx - 1;
					triangles[ti + 2] = idx;

					triangles[ti + 3] = idx + 1;
					triangles[ti + 4] = idx;
					triangles[ti + 5] = idx - 1;
				}
			}
		}
		// Each frame writes into one mesh and the two alternate. When triangles have changed, both
		// meshes get the new list and the other mesh also gets the current vertices, so it matches
		// when it is shown next frame.
		if( m_bMeshA ) {
			m_meshA.vertices = vertices;
			m_meshA.uv = uvs;
			m_meshA.colors = meshColors;
			if( m_bTriDirty ) {
				m_meshB.vertices = vertices;
				m_meshA.triangles = triangles;
				m_meshB.triangles = triangles;
				m_bTriDirty = false;
			}
			m_meshA.RecalculateBounds();
			m_meshFilter.mesh = m_meshA;
		} else {
			m_meshB.vertices = vertices;
			m_meshB.uv = uvs;
			m_meshB.colors = meshColors;
			if( m_bTriDirty ) {
				m_meshA.vertices = vertices;
				m_meshA.triangles = triangles;
				m_meshB.triangles = triangles;
				m_bTriDirty = false;
			}
			m_meshB.RecalculateBounds();
			m_meshFilter.mesh = m_meshB;
		}

		m_bMeshA = !m_bMeshA;
	}

	protected class Point {
		public float timeCreated = 0.0f;
		public float fadeAlpha = 0;
		public bool leadPoint = false;
		public Vector3 position = Vector3.zero;
		public Quaternion rotation = Quaternion.identity;

		public Point(Transform trans) {
			position = trans.position;
			rotation = trans.rotation;
			timeCreated = Time.time;
		}

		/// <summary>
		/// Worked out from Time.time on every read, so ages advance without per-frame updates.
		/// </summary>
		public float timeAlive {
			get {
				return Time.time - timeCreated;
			}
		}

		public void update(Transform trans) {
			position = trans.position;
			rotation = trans.rotation;
		}
	};

}
