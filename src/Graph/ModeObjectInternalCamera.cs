/*
 * Holds the settings for an internal camera mode and mirrors them into a CameraTimelineObject.
 * Enabling the mode builds a fresh settings object from every property. After that, each property
 * change is pushed onto that object one field at a time, but only while this instance is the graph
 * manager's current mode. A change to a name it does not recognise rebuilds the whole object
 * instead.
 */
using System;
using UnityEngine;
using Game;


namespace Graph
{
    public class        ModeObjectInternalCamera : _169E4A3E.T_F53DDC15
    {
        #region Members

        // Serialized members go here.

        // Non-serialized members go here.
        public _15C6DD6D9.CameraTimelineObject   m_cam;

        #endregion
        #region Methods
        // Accessor methods go here.
        public float        focalLength { get; set; }
        public bool         useDepthOfField { get; set; }
        public bool         dofVisualize { get; set; }
        public float        focalDistance { get; set; }
        public float        dofFocalLength { get; set; }
        public float        aperture { get; set; }
        public int          kernelSize { get; set; }
        public bool         renderBeforeAlpha { get; set; }
        public bool         colorCorrectionDebug { get; set; }
        public float        colorCorrectionFalloffStart { get; set; }
        public float        colorCorrectionFalloffWidth { get; set; }
        public float        colorCorrectionWeight { get; set; }
        /// <summary>
        /// Fixed and not settable, so the clippingNear branches always write 0.01.
        /// </summary>
        public float        clippingNear { get { return 0.01f; } }
        public float        clippingFar { get; set; }
        public _15C6DD6D9.CameraTimelineObject.eBlurSamples m_blurSamples { get; set; }

        // Invocation methods and coroutines go here.
        public override void    Enable( bool enable, T_156BDACC context = null )
        {
            // Base enable runs before the camera is built; disabling leaves m_cam as it is.
            base.Enable( enable, context );
            if( enable )
            {
                SetupCamera();
                if( m_cam == null )
                {
                    _1A25B0A83.T_EF48DC26.ErrorMsg( "ModeObjectInternalCamera.Enable(), Cannot setup camera, invalid or null values" );
                }
            }
        }

        // Implemented abstract methods go here.
        public override void    PropertyChanged( string propertyName )
        {
            base.PropertyChanged( propertyName );
            UpdateCameraProperty( propertyName );
        }

        // Custom methods go here.
        private void            UpdateCameraProperty( string propertyName )
        {
            // If the mode is not enabled, there is no point in updating
            if( T_A6E913D1.Instance.m_graphManager.GetCurrentMode< ModeObjectInternalCamera >() != this )
            {
                return;
            }

            // Update the camera live with properties that have been changed!
            if( propertyName.Equals( "focalLength" ) )
            {
                m_cam.focalLength = focalLength;
            }
            else if( propertyName.Equals( "useDepthOfField" ) )
            {
                m_cam.useDepthOfField = useDepthOfField;
            }
            else if( propertyName.Equals( "dofVisualize" ) )
            {
                m_cam.dofVisualize = dofVisualize;
            }
            else if( propertyName.Equals( "focalDistance" ) )
            {
                m_cam.focalDistance = focalDistance;
            }
            else if( propertyName.Equals( "dofFocalLength" ) )
            {
                m_cam.dofFocalLength = dofFocalLength;
            }
            else if( propertyName.Equals( "aperture" ) )
            {
                m_cam.aperture = aperture;
            }
            else if( propertyName.Equals( "kernelSize" ) )
            {
                m_cam.kernelSize = kernelSize;
            }
            else if( propertyName.Equals( "renderBeforeAlpha" ) )
            {
                m_cam.renderBeforeAlpha = renderBeforeAlpha;
            }
            else if( propertyName.Equals( "colorCorrectionDebug" ) )
            {
                m_cam.colorCorrectionDebug = colorCorrectionDebug;
            }
            else if( propertyName.Equals( "colorCorrectionFalloffStart" ) )
            {
                m_cam.colorCorrectionFalloffStart = colorCorrectionFalloffStart;
            }
            else if( propertyName.Equals( "colorCorrectionFalloffWidth" ) )
            {
                m_cam.colorCorrectionFalloffWidth = colorCorrectionFalloffWidth;
            }
            else if( propertyName.Equals( "colorCorrectionWeight" ) )
            {
                m_cam.colorCorrectionWeight = colorCorrectionWeight;
            }
            else if( propertyName.Equals( "clippingNear" ) )
            {
                m_cam.clippingNear = clippingNear;
            }
            else if( propertyName.Equals( "clippingFar" ) )
            {
                m_cam.clippingFar = clippingFar;
            }
            else if( propertyName.Equals( "blurSamples" ) )
            {
                m_cam.blurSamples = m_blurSamples;
            }
            else
            {
                // Fallback for any other name: replaces m_cam with a freshly built object carrying
                // all current values.
                SetupCamera();
            }
        }

        /// <summary>
        /// Creates a new settings object and copies every property into it. Only two values are
        /// clamped, and only here: focalLength below 0.1 becomes 0.1 (e.g. 0 gives 0.1), and
        /// clippingFar below 1 becomes 1 (e.g. 0.5 gives 1.0). The live path in
        /// UpdateCameraProperty copies both unclamped.
        /// </summary>
        private void            SetupCamera()
        {
            m_cam                               = new _15C6DD6D9.CameraTimelineObject();
            m_cam.focalLength                   = Mathf.Max( 0.1f, focalLength );
            m_cam.useDepthOfField               = useDepthOfField;
            m_cam.dofVisualize                  = dofVisualize;
            m_cam.focalDistance                 = focalDistance;
            m_cam.dofFocalLength                = dofFocalLength;
            m_cam.aperture                      = aperture;
            m_cam.kernelSize                    = kernelSize;
            m_cam.renderBeforeAlpha             = renderBeforeAlpha;
            m_cam.colorCorrectionDebug          = colorCorrectionDebug;
            m_cam.colorCorrectionFalloffStart   = colorCorrectionFalloffStart;
            m_cam.colorCorrectionFalloffWidth   = colorCorrectionFalloffWidth;
            m_cam.colorCorrectionWeight         = colorCorrectionWeight;
            m_cam.clippingNear                  = clippingNear;
            m_cam.clippingFar                   = Mathf.Max( 1.0f, clippingFar );
            m_cam.blurSamples                   = m_blurSamples;
        }

        #endregion
    }
}
