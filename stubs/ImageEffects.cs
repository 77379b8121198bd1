// Stand-ins for the camera's screen effects, which are renderer passes in the production: they
// keep the settings that the scripts give them and draw nothing.
using UnityEngine;

public class GlowEffect : MonoBehaviour {
	public Color glowTint = Color.white;
	public float glowIntensity = 1;
}

public class Bloom : MonoBehaviour {
}

public class GlobalFog : MonoBehaviour {
	public float height;
}

public class PartyTime : MonoBehaviour {
	public float alpha;
	public float intensity;
	public int tiles;
	public int speed;
}
