/*
 * Turns mouse or touch presses into disturbances on colliders named "RealWater Plane". It casts a
 * ray from the main camera through the pointer, converts the hit's texture coordinate to a row and
 * column, and either disturbs that cell or joins it to the previous point with
 * BresenhamLineDrawer. CheckInput does this work and is public; this component never calls it
 * itself. InputChangeDetection, started in Start, resets the stroke state when the mouse button is
 * released or a touch begins or ends, so separate presses are not joined. The mouse and each touch
 * slot keep their own RWInput.
 */
using UnityEngine;

public class RealWaterMouseInput : MonoBehaviour
{
	[Tooltip("Force multiplier applied to all touch and mouse inputs.")]
	[Range(0.01f, 1f)]
	public float InputForce = 1f;

	[Tooltip("Maximum number of simultaneous touch inputs to the plane. Large numbers of concurrent touches may decrease performance.")]
	[Range(1f, 10f)]
	public int MaxTouches = 3;

	[Tooltip("Extrapolates between input points, allows for smoother more consistent input")]
	public bool ExtrapolateInput = true;

	[Tooltip("Enables multi touch input to RealWater planes for supported devices (max 10 simultaneous inputs).")]
	public bool MultiTouchInput;

	private bool checkForInput = true;

	private float inputChangeCheckFrequency = 2000f;

	private RaycastHit hit;

	/// <summary>
	/// Slots are indexed by a touch's position in that frame's Input.touches, up to MaxTouches.
	/// </summary>
	private RWInput[] touches = new RWInput[10];

	private RWInput mouse = new RWInput();

	private BresenhamLineDrawer lineDrawer = new BresenhamLineDrawer();

	private void Start()
	{
		InvokeRepeating("InputChangeDetection", 0.003f, 1f / inputChangeCheckFrequency);
		for (int i = 0; i < 10; i++)
		{
			touches[i] = new RWInput();
		}
	}

	public bool GetCheckInput()
	{
		return checkForInput;
	}

	/// <summary>
	/// Despite its name, this sets checkForInput; false makes CheckInput ignore every press.
	/// </summary>
	public void SetCheckCollisions(bool val)
	{
		checkForInput = val;
	}

	private void InputChangeDetection()
	{
		if (Input.GetMouseButtonUp(0))
		{
			mouse.SetFirstInput(NewFirstInput: true);
		}
		if (!MultiTouchInput || !ExtrapolateInput)
		{
			return;
		}
		Touch[] touches = Input.touches;
		foreach (Touch touch in touches)
		{
			// A touch beginning or ending resets all ten slots, so no line joins points from
			// different touches.
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Began)
			{
				for (int j = 0; j < 10; j++)
				{
					this.touches[j].SetFirstInput(NewFirstInput: true);
				}
			}
		}
	}

	public void CheckInput()
	{
		if (!MultiTouchInput)
		{
			if (Input.GetMouseButton(0) && checkForInput)
			{
				if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && ((Object)hit.collider.gameObject).name == "RealWater Plane")
				{
					int rows = hit.collider.gameObject.GetComponent<RealWaterInterface>().GetRows();
					float cols = (float)hit.collider.gameObject.GetComponent<RealWaterInterface>().GetCols();
					float speed = hit.collider.gameObject.GetComponent<RealWaterInterface>().GetSpeed();
					int col = (int)(hit.textureCoord.x * cols);
					int row = (int)(hit.textureCoord.y * (float)rows);
					int bR = hit.collider.gameObject.GetComponent<RealWaterInterface>().GetBR();
					bool paused = hit.collider.gameObject.GetComponent<RealWaterInterface>().GetPaused();
					// Rejects input when the plane's speed is zero, the plane is paused, or the
					// cell lies in the border. For example, with bR 2 and 100 rows and cols, only
					// col 4..98 and row 5..95 pass.
					if (!(speed != 0f) || col <= bR + 1 || !((float)col < cols - (float)bR + 1f) || row >= rows - (bR + 2) || row <= bR + 2 || paused)
					{
						mouse.SetFirstInput(NewFirstInput: true);
					}
					else if (ExtrapolateInput)
					{
						// Uses the same alternating two-endpoint scheme as the collider component,
						// drawing only between points on the same collider.
						if (!mouse.GetFirstInput())
						{
							if (mouse.GetFirstPoint())
							{
								mouse.SetX1(row);
								mouse.SetY1(col);
								mouse.SetPlane1(hit.collider.GetInstanceID());
							}
							else
							{
								mouse.SetX2(row);
								mouse.SetY2(col);
								mouse.SetPlane2(hit.collider.GetInstanceID());
							}
							if (mouse.GetPlane1() == mouse.GetPlane2())
							{
								lineDrawer.DrawLine(mouse.GetX1(), mouse.GetX2(), mouse.GetY1(), mouse.GetY2(), hit, InputForce);
							}
							mouse.SetFirstPoint(!mouse.GetFirstPoint());
						}
						else
						{
							mouse.SetX1(row);
							mouse.SetY1(col);
							mouse.SetX2(row);
							mouse.SetY2(col);
							mouse.SetFirstInput(NewFirstInput: false);
						}
					}
					else
					{
						// A fixed base of 18000000 is scaled by InputForce, so 0.5 gives 9000000.
						hit.collider.gameObject.GetComponent<RealWaterInterface>().DisturbBufferAt(row, col, (int)(18000000f * InputForce));
					}
				}
				else
				{
					mouse.SetFirstInput(NewFirstInput: true);
				}
			}
		}
		else
		{
			int touchIndex = 0;
			if (!Input.touchCount.Equals(0) && checkForInput)
			{
				Touch[] activeTouches = Input.touches;
				foreach (Touch touch in activeTouches)
				{
					// Touches beyond MaxTouches are ignored; with 3 allowed and 5 down, only the
					// first 3 in the array are used.
					if (touchIndex >= MaxTouches)
					{
						break;
					}
					if (Physics.Raycast(Camera.main.ScreenPointToRay(touch.position), out hit) && ((Object)hit.collider.gameObject).name == "RealWater Plane")
					{
						int rows2 = hit.collider.gameObject.GetComponent<RealWaterInterface>().GetRows();
						float cols2 = (float)hit.collider.gameObject.GetComponent<RealWaterInterface>().GetCols();
						int touchCol = (int)(hit.textureCoord.x * cols2);
						int touchRow = (int)(hit.textureCoord.y * (float)rows2);
						int bR2 = hit.collider.gameObject.GetComponent<RealWaterInterface>().GetBR();
						// Here the lower row bound is row > bR + 1, one row looser than the mouse
						// check, and there is no speed or pause test.
						if ((float)touchCol > (float)bR2 + 1f && (float)touchCol < cols2 - (float)bR2 + 1f && touchRow < rows2 - (bR2 + 2) && touchRow > bR2 + 1)
						{
							if (ExtrapolateInput)
							{
								if (!touches[touchIndex].GetFirstInput())
								{
									if (touches[touchIndex].GetFirstPoint())
									{
										touches[touchIndex].SetX1(touchRow);
										touches[touchIndex].SetY1(touchCol);
										touches[touchIndex].SetPlane1(hit.collider.GetInstanceID());
									}
									else
									{
										touches[touchIndex].SetX2(touchRow);
										touches[touchIndex].SetY2(touchCol);
										touches[touchIndex].SetPlane2(hit.collider.GetInstanceID());
									}
									if (touches[touchIndex].GetPlane1() == touches[touchIndex].GetPlane2())
									{
										lineDrawer.DrawLine(touches[touchIndex].GetX1(), touches[touchIndex].GetX2(), touches[touchIndex].GetY1(), touches[touchIndex].GetY2(), hit, InputForce);
									}
									touches[touchIndex].SetFirstPoint(!touches[touchIndex].GetFirstPoint());
								}
								else
								{
									touches[touchIndex].SetX1(touchRow);
									touches[touchIndex].SetY1(touchCol);
									touches[touchIndex].SetX2(touchRow);
									touches[touchIndex].SetY2(touchCol);
									touches[touchIndex].SetFirstInput(NewFirstInput: false);
								}
							}
							else
							{
								hit.collider.gameObject.GetComponent<RealWaterInterface>().DisturbBufferAt(touchRow, touchCol, (int)(18000000f * InputForce));
							}
						}
						else
						{
							touches[touchIndex].SetFirstInput(NewFirstInput: true);
						}
					}
					else
					{
						touches[touchIndex].SetFirstInput(NewFirstInput: true);
					}
					// Advances for every touch, hit or miss, so each slot keeps following the same
					// array position.
					touchIndex++;
				}
				touchIndex = 0;
			}
		}
	}

	public void Reset()
	{
		mouse.SetFirstInput(NewFirstInput: true);
		for (int i = 0; i < 10; i++)
		{
			// Guards against Reset running before Start has filled the array.
			if (touches[i] != null)
			{
				touches[i].SetFirstInput(NewFirstInput: true);
			}
		}
	}
}
