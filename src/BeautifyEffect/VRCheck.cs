/*
 * Init fills two static flags from the XR subsystem manager. isActive is true when any XR display
 * subsystem descriptor is registered, and isVrRunning is true when any display subsystem instance
 * reports that it is running. Both flags keep their values until Init is called again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XR;

namespace BeautifyEffect {
	internal static class VRCheck {

		public static bool isActive;
		public static bool isVrRunning;

		static readonly List<XRDisplaySubsystemDescriptor> displaysDescs = new List<XRDisplaySubsystemDescriptor>();
		static readonly List<XRDisplaySubsystem> displays = new List<XRDisplaySubsystem>();

		static bool IsActive() {
			displaysDescs.Clear();
			SubsystemManager.GetSubsystemDescriptors(displaysDescs);
			return displaysDescs.Count > 0;
		}

		static bool IsVrRunning() {
			bool isRunning = false;
			displays.Clear();
			SubsystemManager.GetInstances(displays);
			foreach (XRDisplaySubsystem d in displays) {
				if (d.running) {
					isRunning = true;
					break;
				}
			}
			return isRunning;
		}

		public static void Init() {
			isActive = IsActive();
			isVrRunning = IsVrRunning();
		}
	}
}
