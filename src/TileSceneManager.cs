/*
 * Persistent scene component that watches registered cameras each LateUpdate and reports changes
 * through callbacks: camera moves as a position delta, screen or orthographic size changes, queued
 * collider refreshes and per-frame animation. SetCamera must run first; until then LateUpdate and
 * ForceUpdate do nothing. It also reapplies each camera's chosen X, Y or Z rotation every frame.
 */
using UnityEngine;

namespace SpriteTile
{
    public class TileSceneManager : MonoBehaviour
    {
        public delegate void CameraMoveFunction(Vector3 position, int camNumber);
        public delegate void ColliderUpdateFunction();
        public delegate void CameraUpdateFunction();
        public delegate void AnimationFunction(float deltaTime);
        Transform[] camTransforms;
        Camera[] cams;
        Vector3[] previousPos;
        CameraMoveFunction cameraMoveFunction;
        ColliderUpdateFunction colliderUpdateFunction;
        CameraUpdateFunction cameraUpdateFunction;
        AnimationFunction animationFunction;


        bool updateColliders = false;
        Int2 previousScreenSize;

        bool[] isOrthographic;
        float[] previousOrthoSize;

        bool doAnimation = false;

        CamRotation[] camRotations;
        Vector3[] rotationAngles;
        Vector3 V3zero = Vector3.zero;


        void Awake()
        {
            // If there is more than one, destroy the newest one
            object[] objects = FindObjectsOfType(typeof(TileSceneManager));
            if (objects.Length > 1)
            {
                Destroy(gameObject);
                return;
            }


            // Kept across scene loads, so the first instance serves later scenes, and any
            // duplicates they bring are destroyed in Awake.
            DontDestroyOnLoad(gameObject);

            // Baseline that LateUpdate compares against to detect a resize.
            previousScreenSize = new Int2(Screen.width, Screen.height);
        }

        /// <summary>
        /// LateUpdate invokes the callbacks without null checks, so they must be set before a
        /// camera moves, the screen resizes or a collider update is queued.
        /// </summary>
        public void SetCamera(Transform[] camTransforms, CameraMoveFunction cameraMoveFunction, ColliderUpdateFunction colliderUpdateFunction, CameraUpdateFunction cameraUpdateFunction)
        {
            this.cameraMoveFunction = cameraMoveFunction;
            this.colliderUpdateFunction = colliderUpdateFunction;
            this.cameraUpdateFunction = cameraUpdateFunction;
            SetCamera(camTransforms);
        }

        /// <summary>
        /// Rebuilds every per-camera array for the new count and takes each camera's current
        /// position and orthographic size as baselines. Rotations are reset to None, and each
        /// transform needs a Camera component. isOrthographic is captured only here, so a later
        /// projection change is not seen.
        /// </summary>
        public void SetCamera(Transform[] camTransforms)
        {
            this.camTransforms = camTransforms;
            cams = new Camera[camTransforms.Length];
            previousPos = new Vector3[camTransforms.Length];
            isOrthographic = new bool[camTransforms.Length];
            previousOrthoSize = new float[camTransforms.Length];
            camRotations = new CamRotation[camTransforms.Length];
            rotationAngles = new Vector3[camTransforms.Length];

            for (int i = 0; i < camTransforms.Length; i++)
            {
                cams[i] = camTransforms[i].GetComponent<Camera>();
                previousPos[i] = camTransforms[i].position;
                isOrthographic[i] = cams[i].orthographic;
                previousOrthoSize[i] = cams[i].orthographicSize;
                camRotations[i] = CamRotation.None;
            }
        }

        /// <summary>
        /// camNumber indexes the arrays built by SetCamera. X and Y need perspective and are
        /// refused on orthographic cameras. Any other mode stores degrees in z; with None,
        /// LateUpdate keeps the angles at zero, so the value has no effect.
        /// </summary>
        public void CameraRotation(CamRotation camRotation, float degrees, int camNumber)
        {
            if (isOrthographic[camNumber])
            {
                if (camRotation == CamRotation.X || camRotation == CamRotation.Y)
                {
                    Debug.LogError("When using X or Y camera rotation, the camera must be using perspective mode");
                    return;
                }
            }

            camRotations[camNumber] = camRotation;

            if (camRotation == CamRotation.X)
            {
                rotationAngles[camNumber].x = degrees;
                rotationAngles[camNumber].y = 0;
                rotationAngles[camNumber].z = 0;
            }
            else if (camRotation == CamRotation.Y)
            {
                rotationAngles[camNumber].x = 0;
                rotationAngles[camNumber].y = degrees;
                rotationAngles[camNumber].z = 0;
            }
            else
            {
                rotationAngles[camNumber].x = 0;
                rotationAngles[camNumber].y = 0;
                rotationAngles[camNumber].z = degrees;
            }
        }

        public void SetColliderUpdate()
        {
            // One-shot request: several calls before the next LateUpdate still produce a single
            // collider callback.
            updateColliders = true;
        }

        public void SetAnimation(bool animate)
        {
            // While true, LateUpdate calls the animation function every frame with Time.deltaTime,
            // so that function must be set first.
            doAnimation = animate;
        }

        public void SetAnimationFunction(AnimationFunction animationFunction)
        {
            this.animationFunction = animationFunction;
        }

        void LateUpdate()
        {
            if (camTransforms == null)
            {
                return;
            }
            for (int c = 0; c < camTransforms.Length; c++)
            {
                // A destroyed camera is skipped; the remaining cameras, colliders and animation
                // still run.
                if (camTransforms[c] == null)
                {
                    continue;
                }
                // The first camera to see a resize updates the baseline, so the callback fires
                // once per resize, not once per camera. Because of the else-if, that camera's
                // orthographic size change in the same frame is reported on the next frame.
                if (Screen.width != previousScreenSize.x || Screen.height != previousScreenSize.y)
                {
                    previousScreenSize.x = Screen.width;
                    previousScreenSize.y = Screen.height;
                    cameraUpdateFunction.Invoke();
                }
                else if (isOrthographic[c] && cams[c].orthographicSize != previousOrthoSize[c])
                {
                    previousOrthoSize[c] = cams[c].orthographicSize;
                    cameraUpdateFunction.Invoke();
                }
                // X or Y rotation is applied before the move check. Any other mode zeroes the
                // angles, so the move callback runs with an unrotated camera, and a Z rotation is
                // put back only afterwards.
                if (camRotations[c] == CamRotation.X || camRotations[c] == CamRotation.Y)
                {
                    camTransforms[c].localEulerAngles = rotationAngles[c];
                }
                else
                {
                    camTransforms[c].localEulerAngles = V3zero;
                }

                if (camTransforms[c].position != previousPos[c])
                {
                    cameraMoveFunction.Invoke(camTransforms[c].position - previousPos[c], c);
                    previousPos[c] = camTransforms[c].position;
                }

                if (camRotations[c] == CamRotation.Z)
                {
                    camTransforms[c].localEulerAngles = rotationAngles[c];
                }
            }

            if (updateColliders)
            {
                // Cleared before the call, so a request made inside the callback is kept for the
                // next frame.
                updateColliders = false;
                colliderUpdateFunction.Invoke();
            }

            if (doAnimation)
            {
                animationFunction.Invoke(Time.deltaTime);
            }
        }

        /// <summary>
        /// Unlike LateUpdate, this reports a move even with zero delta; destroyed cameras are
        /// skipped.
        /// </summary>
        public void ForceUpdate()
        {
            if (camTransforms == null)
            {
                return;
            }
            for (int i = 0; i < camTransforms.Length; i++)
            {
                if (camTransforms[i] == null)
                {
                    continue;
                }
                cameraMoveFunction.Invoke(camTransforms[i].position - previousPos[i], i);
                // The baselines are reset too, so the next LateUpdate sees no movement for these
                // cameras.
                previousPos[i] = camTransforms[i].position;
            }
        }
    }
}
