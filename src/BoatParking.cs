/*
 * Trigger area that flags when a Boat-layer collider carrying a Boat enters or leaves.
 */
using UnityEngine;

public class BoatParking : MonoBehaviour
{
	private Boat boat;

	public Transform boatPlaceTransform;

	/// <summary>
	/// Boat reads this flag for its leave, teleport and dock-return rules.
	/// </summary>
	public bool isParkingRange;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("Boat") && other.TryGetComponent<Boat>(out boat))
		{
			isParkingRange = true;
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("Boat") && other.TryGetComponent<Boat>(out boat))
		{
			isParkingRange = false;
		}
	}
}
