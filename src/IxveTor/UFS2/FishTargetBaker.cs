/*
 * Bakes fish target points inside water collider volumes and hands out random ones by fish
 * behaviour. Start rebuilds the area list from child FishArea components, hides the volumes' mesh
 * renderers, then floods each volume. Surface points go on a horizontal grid just under the water.
 * Each then drops one spacing step per pass, leaving open-water overall points until a ray meets
 * ground and a bottom point ends that column. Every point is stored both in its FishTargetArea
 * lists and in the baker's global lists, which the static pickers read through Instance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Random = UnityEngine.Random;
using UFS2.ScriptableObjects;
using System;
using UFS2.Gameplay;

namespace IxveTor.UFS2
{
	public class FishTarget
	{
		public Transform Transform;
		public FishTargetArea Area;
		public List<Transform> Nodes;
		public Vector3 Forward;
		public Vector3[] DirChecked;
		public FishDeepType GroundType;
		public Vector3 Position => Transform.position;

		/// <summary>
		/// Uses Unity's null comparison, so a point whose object was destroyed also counts as
		/// empty.
		/// </summary>
		public bool IsEmpty()
		{
			return Transform == null;
		}
	}

	[Serializable]
	public class FishTargetArea
	{
		public List<FishTarget> OverallPoints;
		public List<FishTarget> BottomPoints;
		public List<FishTarget> SurfacePoints;
		public Collider[] Volumes;

		/// <summary>
		/// Picks a list by behaviour type, with PassivePredator choosing overall or bottom points
		/// at even odds. It then falls back to overall, bottom and surface points in that order, so
		/// it returns null only when all three lists are null or empty.
		/// </summary>
		public FishTarget GetRandomTarget(FishBehaviourType fishBehaviourType)
		{
			FishTarget GetRandomPoint(List<FishTarget> points)
			{
				if (points == null || points.Count <= 0)
				{
					return null;
				}

				return points[Random.Range(0, points.Count)];
			}
			FishTarget target = null;
			switch (fishBehaviourType)
			{
				case FishBehaviourType.ActivePredator:
					target = GetRandomPoint(OverallPoints);
					break;
				case FishBehaviourType.PassivePredator:
					target = Random.value > 0.5f ? GetRandomPoint(OverallPoints) : GetRandomPoint(BottomPoints);
					break;
				case FishBehaviourType.Deep:
					target = GetRandomPoint(BottomPoints);
					break;
				case FishBehaviourType.Normal:
					target = GetRandomPoint(OverallPoints);
					break;
				default:
					target = GetRandomPoint(OverallPoints);
					break;
			}
			if (target == null)
			{
				target = GetRandomPoint(OverallPoints);
			}
			if (target == null)
			{
				target = GetRandomPoint(BottomPoints);
			}
			if (target == null)
			{
				target = GetRandomPoint(SurfacePoints);
			}
			return target;
		}
	}

	public class FishTargetBaker : MonoBehaviour
	{
		public float pointSpacing = 2f;
		public bool generateOnStart = true;
		[Tooltip("Insert here colliders for create in their volume targets for fish systems, volume it's repesent one of place eg lake or area of fish spawners")]
		[SerializeField] private List<FishTargetArea> areas;
		public List<FishTargetArea> Areas => areas;
		/// <summary>
		/// Assigned in Awake, so the most recently woken baker serves every static call, and the
		/// static pickers need some baker to have woken first.
		/// </summary>
		public static FishTargetBaker Instance;
		public bool IsDebugMode;
		public int numPoints;

		public LayerMask GroundLayerMask;

		List<List<Collider>> targetsVolumes;

		private List<FishTarget> overallPoints;
		private List<FishTarget> bottomPoints;
		private List<FishTarget> surfacePoints;

		private Transform _Container;
		public GameObject _OverallPointPrefab, _BottomPointPrefab, _SurfacePointPrefab;

		private List<FishArea> fishAreas;

		public void Awake()
		{
			Instance = this;
		}

		void Start()
		{
			FindFishAreas();

			foreach (var v in areas)
			{
				foreach (var c in v.Volumes)
				{
					if (c.TryGetComponent(out MeshRenderer mr))
					{
						mr.enabled = false;
					}
				}
			}

			FloodTargetArea();
		}

		private void OnDrawGizmos()
		{
			if (!IsDebugMode)
			{
				return;
			}

			DrawTargets(surfacePoints);
			DrawTargets(bottomPoints);
			DrawTargets(overallPoints);
		}

		private void FindFishAreas()
		{
			fishAreas = GetComponentsInChildren<FishArea>().ToList();
			// When any child FishArea exists, the children replace the inspector list entirely.
			// Each new entry gets only its Volumes, and its point lists stay null until
			// ClearTargetArea fills them.
			if (fishAreas.Count > 0)
			{
				areas.Clear();
				foreach (var area in fishAreas)
				{
					area.Validate();
					FishTargetArea newTargetArea = new FishTargetArea
					{
						Volumes = area.Area
					};

					areas.Add(newTargetArea);
				}

			}
		}

		/// <summary>
		/// With cullTarget, the area comes from the first volume whose bounds contain the target in
		/// X and Z, with height ignored. Failing that, it comes from the volume whose bounds center
		/// is nearest. Without cullTarget the global lists are used, and a behaviour type outside
		/// the switch returns the fresh FishTarget with a null Transform, which IsEmpty reports as
		/// empty.
		/// </summary>
		public static FishTarget GetRandomTarget(FishBehaviourType fishBehaviourType, Transform cullTarget = null)
		{
			FishTarget target = new FishTarget();
			if (cullTarget)
			{
				FishTargetArea findedArea = null;
				foreach (var z in Instance.Areas)
				{
					foreach (var v in z.Volumes)
					{
						if (cullTarget.position.x >= v.bounds.min.x)
						{
							if (cullTarget.position.z >= v.bounds.min.z)
							{
								if (cullTarget.position.x <= v.bounds.max.x)
								{
									if (cullTarget.position.z <= v.bounds.max.z)
									{
										findedArea = z;
										break;
									}
								}
							}
						}
					}
					if (findedArea != null)
					{
						break;
					}
				}
				if(findedArea == null)
				{
					float distance = float.MaxValue;
					foreach (var z in Instance.Areas)
					{
						foreach (var v in z.Volumes)
						{
							float curDistance = Vector3.Distance(cullTarget.position, v.bounds.center);
							if(curDistance < distance)
							{
								distance = curDistance;
								findedArea = z;
							}
						}
					}
				}
				var points = findedArea.OverallPoints;
				switch (fishBehaviourType)
				{
					case FishBehaviourType.PassivePredator:
						points = Random.Range(0f, 1f) > 0.5f ? findedArea.OverallPoints : findedArea.BottomPoints;
						break;
					case FishBehaviourType.Deep:
						points = findedArea.BottomPoints;
						break;
				}
				// The threshold is a tenth of the area's points. With 5 surface, 90 overall and 5
				// bottom points it is 10, so a Deep fish's 5 bottom points are too few and the 90
				// overall points are used instead.
				var threshold = (findedArea.SurfacePoints.Count + findedArea.OverallPoints.Count + findedArea.BottomPoints.Count)*0.1f;
				if(points.Count < threshold)
				{
					if(findedArea.OverallPoints.Count >= threshold)
					{
						points = findedArea.OverallPoints;
					}
					else if(findedArea.BottomPoints.Count >= threshold)
					{
						points = findedArea.BottomPoints;
					}
					else if(findedArea.SurfacePoints.Count >= threshold)
					{
						points = findedArea.SurfacePoints;
					}
				}
				target = points.Count > 0 ? points[Random.Range(0, points.Count)] : null;
			}
			else
			{
				switch (fishBehaviourType)
				{
					case FishBehaviourType.ActivePredator:
						target = GetRandomOverallTarget();
						break;
					case FishBehaviourType.PassivePredator:
						target = Random.Range(0f, 1f) > 0.5f ? GetRandomOverallTarget() : GetRandomBottomTarget();
						break;
					case FishBehaviourType.Deep:
						target = GetRandomBottomTarget();
						break;
					case FishBehaviourType.Normal:
						target = GetRandomOverallTarget();
						break;
					default:
						break;
				}
			}

			return target;
		}

		/// <summary>
		/// Matches the FishArea by the first collider of each volume list. It returns false only
		/// when that area lists this fish's data with a spawn weight of zero or less; an unmatched
		/// area or an unlisted fish gives true.
		/// </summary>
		public bool CheckIfFishCanBeSpawnedInArea(FishEntity fishEntity, FishTargetArea fishTargetArea)
		{
			var result = true;
			if (fishAreas != null && fishAreas.Count > 0)
			{
				var area = fishAreas.FirstOrDefault(area => area.Area[0] == fishTargetArea.Volumes[0]);
				if (area != null)
				{
					var fishInArea = area.FishInAreaList.FirstOrDefault(element => element.fishData == fishEntity.Data);
					if (fishInArea != null && fishInArea.spawnWeight <= 0)
					{
						result = false;
					}
				}
			}

			return result;
		}

		public static FishTarget GetRandomOverallTarget()
		{
			if (Instance.overallPoints != null && Instance.overallPoints.Count != 0)
			{
				return Instance.overallPoints[Random.Range(0, Instance.overallPoints.Count)];
			}

			return null;
		}

		public static FishTarget GetRandomBottomTarget()
		{
			if (Instance.bottomPoints != null && Instance.bottomPoints.Count != 0)
			{
				return Instance.bottomPoints[Random.Range(0, Instance.bottomPoints.Count)];
			}

			return null;
		}

		public static FishTarget GetRandomSurfaceTarget()
		{
			if (Instance.surfacePoints != null && Instance.surfacePoints.Count != 0)
			{
				return Instance.surfacePoints[Random.Range(0, Instance.surfacePoints.Count)];
			}

			return null;
		}

		/// <summary>
		/// Spawns the prefab for the depth type and records the target in both the area's list and
		/// the baker's list of that type. A type that matches none of the three cases spawns
		/// nothing and returns null.
		/// </summary>
		private Transform CreateTargetInArea(Vector3 pos, FishDeepType groundType, FishTargetArea area)
		{
			Transform t = null;
			switch (groundType)
			{
				case FishDeepType.Overall:
					SpawnTargetPoint(_OverallPointPrefab, area, out FishTarget ft, ref t, pos, groundType);
					{
						area.OverallPoints.Add(ft);
						overallPoints.Add(ft);
					}
					break;
				case FishDeepType.Bottom:
					SpawnTargetPoint(_BottomPointPrefab, area, out ft, ref t, pos, groundType);
					{
						area.BottomPoints.Add(ft);
						bottomPoints.Add(ft);
					}
					break;
				case FishDeepType.Surface:
					SpawnTargetPoint(_SurfacePointPrefab, area, out ft, ref t, pos, groundType);
					{
						area.SurfacePoints.Add(ft);
						surfacePoints.Add(ft);
					}
					break;
			}
			return t;
		}

		private void DrawTargets(List<FishTarget> targets)
		{
			foreach (var t in targets)
			{
				Gizmos.DrawWireSphere(t.Transform.position, 0.25f);
			}
		}

		private void FloodTargetArea()
		{
			// Areas are rebuilt and all earlier points cleared first, so a second bake replaces
			// the points rather than adding to them. ClearTargetArea also gives new areas the
			// point lists that CreateTargetInArea appends to.
			FindFishAreas();
			ClearTargetArea();

			foreach (var a in areas)
			{
				Transform container = new GameObject("Area").transform;
				container.transform.parent = transform;
				container.localPosition = Vector3.zero;
				container.localRotation = Quaternion.identity;

				foreach (var volume in a.Volumes)
				{
					var area = fishAreas.FirstOrDefault(area => area.Area.Contains(volume));
					// A FishArea that owns this volume can override the spacing, but only with a
					// value above zero.
					var targetSpacing = area != null && area.PointSpacingOverride > 0 ? area.PointSpacingOverride : pointSpacing;

					// SpawnTargetPoint parents new points under _Container, so _Container must
					// point at this volume's container before any point is created.
					_Container = new GameObject("TargetsVolume").transform;
					_Container.transform.parent = container;
					_Container.localPosition = Vector3.zero;
					_Container.localRotation = Quaternion.identity;

					List<Transform> childPoints = new List<Transform>();
					List<Transform> volumePoints= new List<Transform>();
					List<Transform> allPoints = new List<Transform>();

					Bounds b = volume.bounds;
					Vector3 volumeSize = b.size;
					// The grid starts at the volume's top corner with the lowest X and Z and steps
					// by the spacing. A volume 5 units wide with spacing 2 gets columns at 0, 2
					// and 4.
					Vector3 start = new Vector3(volume.bounds.min.x, volume.bounds.max.y, volume.bounds.min.z);
					for (float x = 0; x < volumeSize.x; x += targetSpacing)
					{
						for (float z = 0; z < volumeSize.z; z += targetSpacing)
						{
							Vector3 pos = start + new Vector3(x, 0, z);
							float wpYPos = 0;
							if (GameWaterSystem.FindWaterLevelAtLocation(pos, out wpYPos))
							{
								// Surface points sit 0.1 below the water level found at the cell,
								// and cells without water get none.
								pos.y = wpYPos - 0.1f;
								if (Physics.OverlapSphere(pos, targetSpacing * 0.5f, GroundLayerMask).Length == 0)
								{
									float pointToGroundRayCastLength = 5f;
									// The ray runs from 5 units above the point down to it, so
									// ground anywhere in that span also rejects the cell, as does
									// any ground within half a spacing.
									if (!Physics.Raycast(pos + Vector3.up * pointToGroundRayCastLength, Vector3.down, out RaycastHit hit, pointToGroundRayCastLength, GroundLayerMask))
									{
										var t = CreateTargetInArea(pos, FishDeepType.Surface, a);
										volumePoints.Add(t);
									}
								}
							}
						}
					}

					// Each pass moves every point in the current layer one spacing down. A step
					// that leaves the bounds ends that column, and a ground hit within one step
					// places a bottom point and also ends it. Otherwise an overall point is placed
					// and carried into the next pass.
					var child = volumePoints.Count;
					Vector3 checkingVector = Vector3.down * targetSpacing;
					// Caps the passes at the volume height divided by the spacing, plus one,
					// truncated. A volume 10 units tall with spacing 2 allows 6 passes.
					var d = (int)(volumeSize.y / targetSpacing+1);
					while (child > 0)
					{
						foreach (var p in volumePoints)
						{
							if (b.Contains(p.position + checkingVector))
							{
								if (Physics.Raycast(p.position, checkingVector, out RaycastHit hit, targetSpacing, GroundLayerMask))
								{
									var t = CreateTargetInArea(hit.point, FishDeepType.Bottom, a);
									allPoints.Add(t);
								}
								else
								{
									var t = CreateTargetInArea(p.position + checkingVector, FishDeepType.Overall, a);
									allPoints.Add(t);
									childPoints.Add(allPoints.Last());
								}
							}
						}
						volumePoints = new List<Transform>(childPoints);
						allPoints = new List<Transform>();
						childPoints = new List<Transform>();
						child = volumePoints.Count;
						d--;
						Debug.Log($"Points to check {volumePoints.Count}");

						if (d <= 0)
						{
							Debug.Log("VOLUME ITERATION THRESHOLD!!!");
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Children named "Area" are gathered first and destroyed afterwards, so the transform's
		/// child list does not change while it is being enumerated.
		/// </summary>
		private void ClearTargetArea()
		{
			overallPoints = new List<FishTarget>();
			bottomPoints = new List<FishTarget>();
			surfacePoints = new List<FishTarget>();
			List<Transform> childs = new List<Transform>();
			foreach (Transform c in transform)
			{
				if (c.name == "Area")
				{
					childs.Add(c);
				}
			}
			childs.ForEach(element => 
			{
				DestroyImmediate(element.gameObject);
			});
			foreach (var v in areas)
			{
				v.BottomPoints = new List<FishTarget>();
				v.OverallPoints = new List<FishTarget>();
				v.SurfacePoints = new List<FishTarget>();
			}
		}

		/// <summary>
		/// The instance is activated in case the prefab is saved inactive, and only Transform, Area
		/// and GroundType are filled on the new target.
		/// </summary>
		void SpawnTargetPoint(GameObject prefab, FishTargetArea farea, out FishTarget fishTarget, ref Transform t, Vector3 pos, FishDeepType groundType)
		{
			var tGO = Instantiate(prefab, pos, Quaternion.identity, _Container);
			tGO.SetActive(true);
			t = tGO.transform;
			fishTarget = new FishTarget
			{
				Transform = tGO.transform,
				Area = farea,
				GroundType = groundType
			};
		}
	}
}
