// Stand-in for Final IK (RootMotion.FinalIK, inverse kinematics): the IK components and their solvers keep the
// targets, positions and weights the code sets. Nothing is solved; each frame the solver still raises OnPostUpdate.
using System;
using System.Linq;
using UnityEngine;

namespace RootMotion.FinalIK
{
    public abstract class IK : MonoBehaviour
    {
        public abstract IKSolver GetIKSolver();
        void LateUpdate() => GetIKSolver().Update();
    }

    public class CCDIK : IK
    {
        public IKSolverCCD solver = new IKSolverCCD();
        public override IKSolver GetIKSolver() => solver;
    }

    public class ArmIK : IK
    {
        public IKSolverArm solver = new IKSolverArm();
        public override IKSolver GetIKSolver() => solver;
    }

    public class LookAtIK : IK
    {
        public IKSolverLookAt solver = new IKSolverLookAt();
        public override IKSolver GetIKSolver() => solver;
    }

    public class FullBodyBipedIK : IK
    {
        public IKSolverFullBodyBiped solver = new IKSolverFullBodyBiped();
        public override IKSolver GetIKSolver() => solver;
    }

    [Serializable]
    public abstract class IKSolver
    {
        public delegate void UpdateDelegate();
        public UpdateDelegate OnPostUpdate;

        public Vector3 IKPosition;
        public float IKPositionWeight = 1f;

        public void SetIKPosition(Vector3 position) => IKPosition = position;
        public void SetIKPositionWeight(float weight) => IKPositionWeight = Mathf.Clamp(weight, 0f, 1f);
        public float GetIKPositionWeight() => IKPositionWeight;

        /// <summary>One solver step: nothing is solved, then OnPostUpdate is raised.</summary>
        public void Update() => OnPostUpdate?.Invoke();

        [Serializable]
        public class Bone
        {
            public Transform transform;
            public float weight = 1f;
        }
    }

    [Serializable]
    public class IKSolverHeuristic : IKSolver
    {
        public Transform target;
        public float tolerance;
        public int maxIterations = 4;
        public Bone[] bones = new Bone[0];

        /// <summary>Makes the chain of the given transforms, in order, each with weight 1.</summary>
        public bool SetChain(Transform[] hierarchy, Transform root)
        {
            bones = hierarchy.Select(t => new Bone { transform = t }).ToArray();
            // Here SetChain always returns true, even for an empty or broken chain, while Final
            // IK's returns false when the solver cannot initiate on the given bones.
            return true;
        }
    }

    [Serializable] public class IKSolverCCD : IKSolverHeuristic { }

    [Serializable]
    public class IKSolverArm : IKSolver
    {
        public Quaternion IKRotation = Quaternion.identity;
        public float IKRotationWeight = 1f;
    }

    [Serializable]
    public class IKSolverLookAt : IKSolver
    {
        public Transform target;
        public void SetLookAtWeight(float weight) => IKPositionWeight = Mathf.Clamp(weight, 0f, 1f);
    }

    public enum FullBodyBipedEffector { LeftHand = 5, RightHand = 6 }

    [Serializable]
    public class IKEffector
    {
        public Transform target;
        public float positionWeight, rotationWeight;
    }

    [Serializable]
    public class IKSolverFullBodyBiped : IKSolver
    {
        public IKEffector leftHandEffector = new IKEffector();
        public IKEffector rightHandEffector = new IKEffector();

        public void SetEffectorWeights(FullBodyBipedEffector effector, float positionWeight, float rotationWeight)
        {
            var e = effector == FullBodyBipedEffector.LeftHand ? leftHandEffector : rightHandEffector;
            e.positionWeight = Mathf.Clamp(positionWeight, 0f, 1f);
            e.rotationWeight = Mathf.Clamp(rotationWeight, 0f, 1f);
        }
    }

    /// <summary>Poses a hand like the pose root; keeps the root and weight the code sets.</summary>
    public class HandPoser : MonoBehaviour
    {
        public Transform poseRoot;
        public float weight = 1f;
    }
}
