using UnityEngine;

/// <summary>
/// Moves a moving block's child back and forth along patrolAxis at speed units a second,
/// cellsLeft cells below and cellsRight cells above its start, and keeps x and y on the cell it is
/// over.
/// </summary>
public class OCDPatrollingEntity : PatrollingEntity
{
	public int cellsLeft;
	public int cellsRight;
	public float speed;

	Vector3 origin;
	int startX, startY;
	float offset;
	int direction = 1;

	void Start()
	{
		origin = transform.position;
		startX = x;
		startY = y;
	}

	void Update()
	{
		offset += direction * speed * Time.deltaTime;
		if (offset >= cellsRight)
		{
			offset = cellsRight;
			direction = -1;
		}
		else if (offset <= -cellsLeft)
		{
			offset = -cellsLeft;
			direction = 1;
		}

		int cells = (int)Mathf.Round(offset);
		if (patrolAxis == PatrolAxis.X)
		{
			transform.position = new Vector3(origin.x + offset, origin.y, origin.z);
			x = startX + cells;
		}
		else
		{
			transform.position = new Vector3(origin.x, origin.y + offset, origin.z);
			y = startY + cells;
		}
	}
}
