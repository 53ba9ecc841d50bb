/*
 * Checks TileSceneManager frame by frame: it is added through AddComponent, so its Awake runs, and
 * EngineFrame.Run calls its LateUpdate. xUnit builds a new instance for each test, so every test
 * starts with a fresh camera and manager whose callbacks append to log and animationTimes. Dispose
 * destroys both GameObjects, so no earlier manager is still alive to be found or updated. Engine
 * objects are kept in static state, so the assembly attribute turns off parallel runs; otherwise
 * one test's frames could reach another test's components.
 */
using UnityEngine;
using System.Collections.Generic;
using Xunit;

// The stand-in keeps its live objects in static state, which the level-data tests touch too.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SpriteTile.Tests
{
    /// <summary>
    /// TileSceneManager and SpriteTileInfo added through the engine stand-in and run frame by frame.
    /// </summary>
    public class SceneTests : System.IDisposable
    {
        GameObject camObject = new GameObject();
        GameObject managerObject = new GameObject();
        Camera cam;
        TileSceneManager manager;
        List<string> log = new List<string>();
        List<float> animationTimes = new List<float>();
        /// <summary>
        /// Records the angles at the moment the move callback fires, so a test can tell whether a
        /// rotation had already been applied at that point.
        /// </summary>
        Vector3 anglesAtMove;

        public SceneTests()
        {
            cam = camObject.AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = 5;
            manager = managerObject.AddComponent<TileSceneManager>();
            // Each callback leaves a string in log, so a test can check both which callbacks ran
            // and in what order.
            manager.SetCamera(new Transform[] { camObject.transform }, Moved, () => log.Add("colliders"), () => log.Add("refresh"));
            manager.SetAnimationFunction(animationTimes.Add);
        }

        void Moved(Vector3 delta, int camNumber)
        {
            log.Add("move " + camNumber + " " + delta);
            anglesAtMove = camObject.transform.localEulerAngles;
        }

        public void Dispose()
        {
            // Destroying a GameObject also destroys its components, which takes the manager out of
            // the live list for the next test.
            Object.Destroy(camObject);
            Object.Destroy(managerObject);
        }

        [Fact]
        public void LateUpdate_ReportsACameraMoveAsItsDelta()
        {
            // The first frame has no move and logs nothing. The move to (10, 5, 0) logs that
            // delta, the move to (12, 5, 0) logs (2, 0, 0), and the last frame, with no move, adds
            // nothing.
            EngineFrame.Run(0.02f);
            camObject.transform.position = new Vector3(10, 5, 0);
            EngineFrame.Run(0.02f);
            camObject.transform.position = new Vector3(12, 5, 0);
            EngineFrame.Run(0.02f);
            EngineFrame.Run(0.02f);
            Assert.Equal(new[] { "move 0 (10, 5, 0)", "move 0 (2, 0, 0)" }, log);
        }

        [Fact]
        public void Awake_DestroysASecondManager()
        {
            // A destroyed object compares equal to null through Object's ==, so the assertion sees
            // the second manager as gone.
            TileSceneManager second = new GameObject().AddComponent<TileSceneManager>();
            Assert.True(second == null);
            Assert.True(manager != null);
            Assert.Single(Object.FindObjectsOfType(typeof(TileSceneManager)));
        }

        [Fact]
        public void LateUpdate_RefreshesOnAResizeAndAnOrthographicSizeChange()
        {
            // A change in width gives one refresh and a change in orthographic size gives another.
            // The third frame changes nothing and adds no entry.
            Screen.width += 100;
            EngineFrame.Run(0.02f);
            cam.orthographicSize = 8;
            EngineFrame.Run(0.02f);
            EngineFrame.Run(0.02f);
            Assert.Equal(new[] { "refresh", "refresh" }, log);
        }

        [Fact]
        public void LateUpdate_UpdatesCollidersOnceAndAnimatesOnlyWhileOn()
        {
            // The collider request is met on the next frame only. The animation function receives
            // 0.05 only from the frame run while animation is on.
            manager.SetColliderUpdate();
            EngineFrame.Run(0.02f);
            manager.SetAnimation(true);
            EngineFrame.Run(0.05f);
            manager.SetAnimation(false);
            EngineFrame.Run(0.02f);
            Assert.Equal(new[] { "colliders" }, log);
            Assert.Equal(new[] { 0.05f }, animationTimes);
        }

        [Fact]
        public void CameraRotation_RefusesXOnAnOrthographicCameraAndAppliesZAfterTheMove()
        {
            manager.CameraRotation(CamRotation.X, 30, 0);
            EngineFrame.Run(0.02f);
            Assert.Equal(Vector3.zero, camObject.transform.localEulerAngles);
            manager.CameraRotation(CamRotation.Z, 45, 0);
            camObject.transform.position = new Vector3(1, 0, 0);
            EngineFrame.Run(0.02f);
            // Zero angles at the move mean the move callback ran before the rotation was applied
            // on the same frame.
            Assert.Equal(Vector3.zero, anglesAtMove);
            Assert.Equal(new Vector3(0, 0, 45), camObject.transform.localEulerAngles);
        }

        [Fact]
        public void DestroyedCamera_IsSkippedByLateUpdateAndForceUpdate()
        {
            GameObject second = new GameObject();
            second.AddComponent<Camera>();
            // Passing only the transforms keeps the earlier callbacks, since the expected log
            // still holds Moved's text and "colliders". The second camera is number 1.
            manager.SetCamera(new Transform[] { camObject.transform, second.transform });
            Object.Destroy(camObject);
            second.transform.position = new Vector3(3, 0, 0);
            manager.SetColliderUpdate();
            manager.SetAnimation(true);
            EngineFrame.Run(0.02f);
            Assert.Equal(new[] { "move 1 (3, 0, 0)", "colliders" }, log);
            Assert.Equal(new[] { 0.02f }, animationTimes);
            // ForceUpdate reports camera 1 again with a zero delta. It adds no collider entry
            // because that request was already used up.
            manager.ForceUpdate();
            Assert.Equal(new[] { "move 1 (3, 0, 0)", "colliders", "move 1 (0, 0, 0)" }, log);
            Object.Destroy(second);
        }

        [Fact]
        public void SpriteTileInfo_CarriesItsTileOnTheSpritesGameObject()
        {
            GameObject sprite = new GameObject();
            sprite.AddComponent<SpriteTileInfo>().tileInfo = new TileInfo(2, 7);
            // GetComponent through the transform searches the components of the sprite's
            // GameObject.
            Assert.Equal(new TileInfo(2, 7), sprite.transform.GetComponent<SpriteTileInfo>().tileInfo);
            Object.Destroy(sprite);
        }
    }
}
