/// <summary>
/// A grid cell or step on the arena grid. A class, so points are compared by reference and copied
/// by hand.
/// </summary>
public class Point2dInt {
	public int x;
	public int y;

	public Point2dInt(int x, int y) {
		this.x = x;
		this.y = y;
	}

	public static Point2dInt operator -(Point2dInt a, Point2dInt b) {
		return new Point2dInt(a.x - b.x, a.y - b.y);
	}
}
