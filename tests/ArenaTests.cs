/*
 * Each test boots the game through Start with scripted commands (settings, pad inputs, level loads
 * and frame counts), then checks the result in the stub engine. The first checks the generated
 * ground, buildings and spawn points, and that they are removed. The second checks how ragdolls
 * respond to explosions, and the third checks which way the marker faces.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ArenaTests
{
	[Fact]
	public void The_arena_is_generated_from_the_settings_and_destroyed_between_rounds()
	{
		Start.Boot("set Variables TerrianGenWidth 60", "set Variables TerrianGenHeight 40", "set Variables buildingThresh 0.45", "load 1", "frames 1");
		TerrainGeneration terrain = Start.Get<TerrainGeneration>("Ground");
		Mesh ground = Start.Get<MeshFilter>("Ground").mesh;
		Assert.Equal(60 * 40, ground.vertices.Length);
		// A 60 by 40 vertex grid has 59 by 39 quads, and each quad is two triangles of three
		// indices, giving 13806 indices.
		Assert.Equal(59 * 39 * 2 * 3, ground.triangles.Length);
		Assert.Same(ground, Start.Get<MeshCollider>("Ground").sharedMesh);

		Assert.NotEmpty(terrain.buildings);
		foreach (Building b in terrain.buildings)
		{
			Mesh mesh = b.building.GetComponent<MeshFilter>().mesh;
			Assert.Same(mesh, b.building.GetComponent<MeshCollider>().sharedMesh);
			Assert.Equal(0, mesh.triangles.Length % 3);
			Assert.All(mesh.triangles, i => Assert.InRange(i, 0, mesh.vertices.Length - 1));
		}

		Vector3[] spawns = terrain.getSpawnStack().Concat(terrain.getWeaponSpawnStack()).ToArray();
		// Player and weapon spawn points are checked together. Only their combined count is fixed
		// here.
		Assert.Equal(100, spawns.Length);
		// A spawn point stands above the middle of a free cell of the playable area.
		Assert.All(spawns, p => Assert.True(TerrainGeneration.nodeList[(int)(p.x / 2), (int)(p.z / 2)].available));

		// The buildings are copied first because DestroyLevel empties terrain.buildings, and their
		// names are still needed afterwards.
		Building[] built = terrain.buildings.ToArray();
		Assert.NotNull(GameObject.Find("Crate(Clone)"));
		terrain.DestroyLevel();
		// Destroy in this stub takes effect at the end of a frame, so one frame must run before
		// anything can be found missing.
		Start.Run("frames 1");
		Assert.Null(Start.Get<MeshFilter>("Ground").mesh);
		Assert.Empty(terrain.buildings);
		Assert.All(built, b => Assert.Null(GameObject.Find(b.building.name)));
		// The border walls and the crates go too.
		Assert.Null(GameObject.Find("Cube"));
		Assert.Null(GameObject.Find("Crate(Clone)"));
	}

	[Fact]
	public void An_explosion_pushes_the_ragdoll_away_within_its_radius()
	{
		Start.Boot("pad 1 RightTrigger 0", "load 1", "frames 1");
		GameObject template = GameObject.Find("Player 1").GetComponentsInChildren<Xbox360Shoot>()[0].ragDoll;
		GameObject near = Object.Instantiate(template, Vector3.zero, Quaternion.identity), far = Object.Instantiate(template, Vector3.zero, Quaternion.identity);
		near.SetActive(true);
		far.SetActive(true);
		near.GetComponent<RagdollFlop>().ExplosiveRagDoll(new Vector3(-4, 1, 0));
		// This ragdoll is 11 units from the blast, outside the radius of 10, so its body is
		// expected to keep a zero velocity.
		far.GetComponent<RagdollFlop>().ExplosiveRagDoll(new Vector3(-11, 1, 0));
		Rigidbody body = near.transform.GetChild(0).GetChild(0).GetComponent<Rigidbody>();
		// Force 30 at 4 of radius 10 leaves 18, over one 0.02 s step.
		Assert.Equal(0.36f, body.velocity.x, 3);
		Start.Run("frames 60");
		// The stub has no gravity, drag or collisions, so over these frames the body just drifts
		// along at the velocity it was given.
		Assert.Equal(0.36f, body.transform.position.x, 2);
		Assert.Equal(Vector3.zero, far.transform.GetChild(0).GetChild(0).GetComponent<Rigidbody>().velocity);
	}

	[Fact]
	public void The_marker_turns_toward_the_main_camera()
	{
		Start.Boot("pad 1 RightStickX 1", "load 1", "frames 20");
		Transform marker = GameObject.Find("Marker").transform;
		Vector3 toCamera = (Camera.main.transform.position - marker.position).normalized;
		// Both vectors are unit length, so a dot product of 1 to three places means the marker's
		// forward points straight at the camera.
		Assert.Equal(1, Vector3.Dot(marker.forward, toCamera), 3);
	}
}
