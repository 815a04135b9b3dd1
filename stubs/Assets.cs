// Stand-ins for two asset-store packages: the road tool's namespace, which Camera1 imports and
// calls nothing in, and the mesh-explosion component.
using UnityEngine;

namespace EasyRoads3Dv3 {
	class Namespace {
	}
}

public class MeshExploder : MonoBehaviour {
	// Leaves the fragments where the asset leaves the mesh's pieces.
	public void Explode () {
		new GameObject (gameObject.name + " fragments").transform.position = transform.position;
	}
}
