/// <summary>
/// One arena grid cell; available until a wall, a crate or the playable-area fill takes it.
/// </summary>
public class Node {
	public int x;
	public int z;
	public bool available = true;

	public Node(int x, int z) {
		this.x = x;
		this.z = z;
	}
}
