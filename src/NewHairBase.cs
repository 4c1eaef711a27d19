/*
 * Builds the geometry, texture coordinates and colours of one hair strand inside the head's shared
 * arrays, starting at offset and spanning vertCount entries. The shape comes from four 2D control
 * points joined by a cubic Lagrange curve, whose basis weights Init precomputes per vertex.
 * UpdatePositions turns that curve into a ribbon of vertex pairs, UpdateUVS picks a frame from a
 * 32 by 8 atlas, and UpdateColors samples a root-to-tip gradient. Init needs vertCount set first,
 * and head and offset must be set before any update method runs.
 */
using UnityEngine;

public class NewHairBase : MonoBehaviour {
	public Head head;
	public int offset;
	public int vertCount;
	public bool touchedLastFrame;
	public float colorOffset = 0;
	public bool isBeard;
	public bool	 isMustache;
	public float wetFactor = 0;
	
	public bool shaved = false;
	public bool razored = false;
	
	public float length = 0.5f;
	public float width = 0.05f;
	public Vector2[] controlPoints = new Vector2[4];
	
	public int textureFrameIndex = 0;
	
	/// <summary>
	/// Randomly chooses which ribbon edge takes the left side of a texture frame.
	/// </summary>
	bool flipped = false;
	
	// lagrange interpolation
	float [,] lagrange;
	Vector3 startPosition;
	
	public Color rootColor;
	public Gradient colorGradient = new Gradient();
	Gradient lerpGradient = new Gradient();
	
	public void Init () {
		flipped = Random.value > 0.5f;
		ResetControlPoints(1);
		startPosition = transform.localPosition;
		
		// lagrange set up
		lagrange = new float[vertCount,4];
		
		float t = 0.0f;
		for (int i=0;i<vertCount;i++) {
			LagrangeInit(i, t);
			// For 40 vertices, t runs 0, 1/40, up to 39/40, so the last row never quite reaches
			// controlPoints[3].
			t += 1.0f / vertCount;
		}
	}
	
	public void InitColors () {
		GradientColorKey[] colorKeys = new GradientColorKey[5];
		GradientAlphaKey[] alphaKeys = new GradientAlphaKey[5];
		
		colorKeys[0].color = this.rootColor;
		colorKeys[1].color = Color.green;
		colorKeys[2].color = Color.yellow;
		colorKeys[3].color = Color.blue;
		colorKeys[4].color = Color.blue;
		
		alphaKeys[0].alpha = alphaKeys[1].alpha = alphaKeys[2].alpha = alphaKeys[3].alpha = alphaKeys[4].alpha = 1.0f;
		
		colorKeys[0].time = 0f;
		int rootThreshold = 5;
		for (int i=1;i<5;i++) {
			// Keys sit at 0.05, about 0.367, about 0.683 and 1.0, after the root key at 0.
			alphaKeys[i].time = colorKeys[i].time = rootThreshold/100f + (i-1) * ((1f- 0.05f) / 3f);
		}
		
		this.colorGradient.SetKeys(colorKeys, alphaKeys);
		this.lerpGradient.SetKeys(colorKeys, alphaKeys);
		
		this.colorOffset = Random.value * 0.1f;
	}
	
	public void ResetControlPoints (int multiplier) {
		controlPoints[0] = Vector2.zero;
		controlPoints[1] = (Vector2.up * 0.33f * length) * multiplier;
		controlPoints[2] = (Vector2.up * 0.66f * length) * multiplier;
		controlPoints[3] = (Vector2.up * length) * multiplier;
	}
	
	void LagrangeInit (int index, float t) {
		float [] partition = new float[4];
		partition[0] = 0.0f;
		partition[1] = 0.33f;
		partition[2] = 0.66f;
		partition[3] = 1.0f;

		for (int i=0;i<4;i++) {
			float result = 1;
			for (int j=0;j<4;j++) {
				if (i!=j) {
					// Basis polynomial i is 1 at its own node and 0 at the other three; for
					// example, t 0.33 gives weights 0, 1, 0, 0.
					result = result * (t-partition[j]) / (partition[i]-partition[j]);
				}	
			}
			lagrange[index,i] = result;
		}
	}
	
	public Vector3 LagrangeStep (int index) {
		Vector2 result = Vector2.zero;
		for (int i=0;i<4;i++) {
			result += controlPoints[i] * lagrange[index,i];
		}
		
		return result;
	}
	
	#region POSITIONS
		public void UpdatePositions () {
			
			// A small forward step per spine vertex adds depth. For example, length 0.5 and 40
			// vertices give a step of 0.00125, reaching about 0.024 at vertex 38.
			float step = length * 0.1f/vertCount;
			float nextPieceHeight = 0;
			
			int offset = 2;
			
			if (shaved) {
				step = 0;
				offset = 0;
			}
			
			// Even entries are spine points. Unshaved strands start at 2, so vertex 0 can be set
			// behind the root below.
			for (int i=offset;i<vertCount;i+=2) {
				nextPieceHeight += step;
				
				head.vertices[this.offset+i] = Vector3.forward * nextPieceHeight + LagrangeStep (i-offset);
			}
			
			Vector3 initDir = (head.vertices[this.offset+2] - head.vertices[this.offset+4]).normalized;
			
			if (!shaved) {
				head.vertices[this.offset+0] = Vector3.zero + initDir * this.width;
			}
			
			Vector3 lastDir = Vector3.zero;
			Vector3 nextPieceDir = Vector3.zero;
			Vector3 invDir = Vector3.zero;
			
			for (int i=1;i<vertCount-1;i+=2) {
				// The next spine point is read before it is shifted. The sideways offset averages
				// the previous and current segment perpendiculars, and each pair ends up 2 × width
				// apart.
				nextPieceDir = head.vertices[this.offset+i+1] - head.vertices[this.offset+i-1];
				Vector3 crossDir = Vector3.Cross(nextPieceDir, Vector3.forward);
				
				invDir = ((lastDir + crossDir).normalized * width);
				
				head.vertices[this.offset+i] = head.vertices[this.offset+i-1] + invDir;
				head.vertices[this.offset+i-1] -= invDir;
				lastDir = crossDir;
			}
			
			head.vertices[this.offset + vertCount-1] = head.vertices[this.offset + vertCount-2] + invDir;
			head.vertices[this.offset + vertCount-2] -= invDir;
			
			UpdateUVS();
			transform.localPosition = startPosition;
		}
	
	private void SetShavedUVS () {
		if (razored) {
			for (int i=0;i<vertCount/2;i++) {
				head.uvs[i*2+offset] = head.uvs[i*2+offset+1] = Vector2.zero;
			}
		} else {
			const float frameWidth = 1.0f/32.0f;
			
			float randomFrame = frameWidth;
			
			float v = 0;
			for (int i=0;i<vertCount/2;i++) {
				// Shaved strands use the first atlas column; with 40 vertices, pair 10 gets v =
				// 10/32/20 ≈ 0.0156.
				v = (i*frameWidth)/(vertCount/2);
				head.uvs[i*2+offset] = head.uvs[i*2+offset+1] = new Vector2(randomFrame, v);
				
				if (flipped) {
					head.uvs[i*2+offset].x = randomFrame-frameWidth;
				} else {
					head.uvs[i*2+offset+1].x = randomFrame-frameWidth;
				}
			}
		}
	}
	
	private void SetNormalUVS () {
		int curlState = textureFrameIndex;
		
		// Frame index maps to column index mod 32 and row (index / 32) mod 8, with rows counted
		// down from v = 1.
		float frameNum = curlState % 32;
		float tNum = (curlState / 32) % 8;
		
		float u = frameNum * 1.0f/32.0f;
		
		float v = 1.0f - (tNum * 1.0f/8.0f);
		float t = 0.124f;
		
		// With 40 vertices this is 0.124 / 18 ≈ 0.0069 of v per pair.
		float increment = t / ((vertCount-2) / 2 - 1) ;
		
		for (int i=0;i<vertCount/2;i++) {
			Vector2 uvVal = new Vector2(u, v - (1f/8f) + (i*increment));
			head.uvs[i*2+offset] = head.uvs[i*2+1+offset] = uvVal;
			
			if (flipped) {
				head.uvs[i*2+1+offset].x = u + (1.0f/32.0f);
			} else {
				head.uvs[i*2+offset].x = u + (1.0f/32.0f);
			}
		}
	}
	
	public void UpdateUVS () {
		if (shaved) {
			SetShavedUVS();
		} else {
			SetNormalUVS();
		}
	}
	
	#endregion
	
	#region COLORS
		public void UpdateColors () {
			float tip = 1.0f;
			
			Vector2 normTip = controlPoints[1].normalized;
			
			// Tipness is 0 while the first segment points straight up and 1.0 when it lies
			// sideways; the root key blends toward the next key by that amount.
			float tipness = (tip - normTip.y) * 1.3f - 0.3f;
			tipness = Mathf.Max(0f, tipness);
			
			GradientColorKey [] keys = colorGradient.colorKeys;
			keys[0].color = Color.Lerp (rootColor, keys[1].color, tipness);
			
			if (wetFactor > 0) {
				for (int i=0;i<keys.Length;i++) {
					// Wetness darkens every key toward black, by 35% at wetFactor 1.
					keys[i].color = Color.Lerp(keys[i].color, Color.black, wetFactor*0.35f);
				}
			}
			
			lerpGradient.colorKeys = keys;
			
			// Integer division gives 20 pairs for 40 vertices, sampled at 0, 0.05, up to 0.95.
			float stepSize = 1.0f / (vertCount / 2);
			for (int i=0; i<vertCount/2; i++) {
				head.colors[i*2+offset] = head.colors[i*2+offset+1] = lerpGradient.Evaluate(i*stepSize);
			}
		}
	#endregion
	
	#region LIMITS
	public void LimitLength () {
		if (isBeard && !shaved) {
			controlPoints[1] = Vector3.up * length * 0.15f;
		}
		
		// Walks from the root, so each clamp to 0.25 × length uses the already-clamped previous
		// point; for example, length 0.4 limits each segment to 0.1.
		for (int i=0;i<(controlPoints.Length-1);i++) {
			float distance = Vector2.Distance(controlPoints[i], controlPoints[i+1]);
			if (distance > 0.25f * length) {
				controlPoints[i+1] = controlPoints[i] + (controlPoints[i+1] - controlPoints[i])*0.25f*length/distance;
			}
		}
	}
	
	public void EnsureMinimumLength () {
		// Walks from the tip toward the root, stretching any segment shorter than 0.25 × length to
		// exactly that length.
		for (int i=(controlPoints.Length-2);i>=0;i--) {
			float distance = Vector2.Distance(controlPoints[i], controlPoints[i+1]);
			if (distance < 0.25f * length) {
				controlPoints[i+1] = controlPoints[i] + (controlPoints[i+1] - controlPoints[i])*0.25f*length/distance;
			}
		}
	}

	#endregion
}
