using UnityEngine;

/// <summary>
/// gkGyroscopeUtility
/// 
/// Contains gyroscope related utility functions.
/// </summary>
namespace selsavio
{
    public static class gkGyroscopeUtility
    {
        public static Quaternion AttitudeInUnity
        {
            get { return GetAttitudeInUnity(Input.gyro.attitude); }
        }

        public static Vector3 UpInUnity
        {
            get 
            { 
                var attitude = GetAttitudeInUnity(Input.gyro.attitude);
                return Matrix4x4.TRS(Vector3.zero, attitude, Vector3.one).MultiplyVector(Vector3.up);
            }
        }

        public static float FacingAngle
        {
            get { return GetFacingAngle(GetAttitudeInUnity(Input.gyro.attitude)); }
        }

        /// <summary>
        /// Converts gyro.attitude from device to Unity space.
        /// </summary>
        /// <param name="attitudeFromDevice"></param>
        /// <returns></returns>
        public static Quaternion GetAttitudeInUnity(Quaternion attitudeFromDevice)
        {
            return Quaternion.Euler(90f, 0, 0) * ConvertRotation(attitudeFromDevice) * GetRotFix();
        }

        /// <summary>
        /// Gets the facing angle from attitude.
        /// </summary>
        /// <returns>The facing angle.</returns>
        /// <param name="attitude">Attitude.</param>
        public static float GetFacingAngle(Quaternion attitude)
        {
            var upInDeviceSpace = Matrix4x4.TRS(Vector3.zero, attitude, Vector3.one).MultiplyVector(Vector3.up);
            var deviceYInWorldXZ = new Vector2(upInDeviceSpace.x, upInDeviceSpace.z);

            if (deviceYInWorldXZ == Vector2.zero) {
                // attitude is "upside down". more precisely, z axis in device space 
                // overlaps with Unity y axis in world space.
                var deviceZInWorld = Matrix4x4.TRS(Vector3.zero, attitude, Vector3.one).MultiplyVector(Vector3.forward);
                deviceYInWorldXZ = new Vector2(deviceZInWorld.x, deviceZInWorld.z);
            }

            return Angle2DUtility.DistanceBetweenAngleSigned(Vector2.up, deviceYInWorldXZ);
        }

        /// <summary>
        /// Gets the world polar rotation rate.
        /// </summary>
        /// <returns>The world polar rotation rate.</returns>
        /// <param name="rotationRate">Rotation rate.</param>
        /// <param name="deltaTime">Delta time.</param>
        /// <param name="minimumAngleFromUp">Minimum angle from up conterols worldPolarRotationRate.y. This is needed to make worldPolarRotationRate.y zero when device is not pointing upward.</param>
        public static Vector2 GetWorldPolarRotationRate(Vector3 rotationRate, Quaternion attitude, float deltaTime, float minimumAngleFromUp = 5)
        {
            attitude = GetAttitudeInUnity(attitude);

            var result = Vector2.zero;

            var YWorld_Next = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(rotationRate * deltaTime), Vector3.one).MultiplyVector(Vector3.up);
            var YWorld = Matrix4x4.TRS(Vector3.zero, attitude, Vector3.one).MultiplyVector(Vector3.up);
            var YDevice_Next = Matrix4x4.TRS(Vector3.zero, attitude, Vector3.one).MultiplyVector(YWorld_Next);

            // up plane is the plane defined by (0, 1, 0) and forward direction of the device.
            var upPlaneY = YWorld;

            // Vertical plane is the plane defined by defined by world up (0, 1, 0) and another axis. 
            // For example, it contains world y axis and device.y axis at the same time unless (i) there's no rotation around x axis in device space and world y or device y is zero.
            var verticalPlaneNormal = Vector3.Cross(Vector3.up, upPlaneY);
            if (verticalPlaneNormal == Vector3.zero) {
                verticalPlaneNormal = Vector3.Cross(Vector3.up, YDevice_Next);
            }
            verticalPlaneNormal = verticalPlaneNormal.normalized;
            var verticalPlaneX = Vector3.Cross(upPlaneY, verticalPlaneNormal);
            verticalPlaneX = verticalPlaneX.normalized;

            var verticalPlaneDeviceXInWorld = gkMatrixUtility.CreateTransformMatrix(verticalPlaneX, upPlaneY, verticalPlaneNormal);
            var verticalPlaneWorldToDevice = verticalPlaneDeviceXInWorld.inverse;
            var YWorld_VerticalProjection = (Vector2)verticalPlaneWorldToDevice.MultiplyVector(YWorld);
            var YWorld_Next_VerticalProjection = (Vector2)verticalPlaneWorldToDevice.MultiplyVector(YDevice_Next);
            result.x = Angle2DUtility.DistanceBetweenAngleSigned(YWorld_Next_VerticalProjection, YWorld_VerticalProjection) / deltaTime;


            var minAngle = Mathf.Min(Vector3.Angle(YWorld, Vector3.up), Vector3.Angle(YDevice_Next, Vector3.up));
            if (minAngle < minimumAngleFromUp) {
                result.y = 0;
            } else {
                
                var YWorld_HorizontalProjection = new Vector2(YWorld.x, YWorld.z);
                var YWorld_Next_HorizontalProjection = new Vector2(YDevice_Next.x, YDevice_Next.z);
                result.y = Angle2DUtility.DistanceBetweenAngleSigned(YWorld_Next_HorizontalProjection, YWorld_HorizontalProjection) / deltaTime;
            }

            return result;
        }

        static Quaternion ConvertRotation(Quaternion q)
        {
            return new Quaternion(q.x, q.y, -q.z, -q.w);
        }

        static Quaternion GetRotFix()
        {
            if (Screen.orientation == ScreenOrientation.Portrait) {
                return Quaternion.identity;
            }
        
            if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.Landscape) {
                return Quaternion.Euler(0f, 0f, -90f);
            }
            if (Screen.orientation == ScreenOrientation.LandscapeRight) {
                return Quaternion.Euler(0f, 0f, 90f);
            }
            if (Screen.orientation == ScreenOrientation.PortraitUpsideDown) {
                return Quaternion.Euler(0f, 0f, 180f);
            }
            return Quaternion.identity;
        }
    }
}
