/*
 * Bridges Unity to Android runtime permissions through a Java helper class, exposing checks and
 * requests for a minimum permission set and a write permission. A lazily created singleton builds
 * the Java objects once; a request records which kind was asked for, and when the app regains
 * focus the result is rechecked and reported through PermissionFlowFinished or
 * WritePermissionFlowFinished. Calls should go through Instance, since that is where
 * InitPermissionHandler creates the Java objects the other methods use.
 */
using UnityEngine;

public class PermissionHandler : MonoBehaviour {

    /// <summary>
    /// Receives true or false once a minimum-permission flow ends; nothing is reported if no
    /// handler is subscribed.
    /// </summary>
    public System.Action<bool> PermissionFlowFinished;
    public System.Action<bool> WritePermissionFlowFinished;

    private enum PermissionType { MINIMUM, WRITE, NONE };

    private AndroidJavaObject m_UnityActivity;
    private AndroidJavaObject m_JavaObj;
    private AndroidJavaClass m_JavaClass;
    /// <summary>
    /// Which request is pending; NONE means focus changes are ignored.
    /// </summary>
    private PermissionType m_RequestedPermission = PermissionType.NONE;

    private static PermissionHandler m_Instance;
    public static PermissionHandler Instance{
        get{
            // Creates a new GameObject with this component on first access and initializes it; a
            // PermissionHandler added to a scene some other way is not assigned to m_Instance.
            if(m_Instance == null){
                GameObject permissionHandlerObject = new GameObject("PermissionHandler");
                m_Instance = permissionHandlerObject.AddComponent<PermissionHandler>();
                m_Instance.InitPermissionHandler();
            }
            return m_Instance;
        }
    }

    public void RestartGame()
    {
        m_JavaObj.CallStatic("RestartApp", m_UnityActivity);
    }

    public void InitPermissionHandler(){
            // Reads the current activity from UnityPlayer and creates the Java helper whose static
            // methods the other calls use.
            m_JavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            m_UnityActivity = m_JavaClass.GetStatic<AndroidJavaObject>("currentActivity");
            m_JavaObj = new AndroidJavaObject("br.org.lanrevio.findingmonster.support.DeviceInfos"); 
    }

    public void PermissionsGranted(){
        if(PermissionFlowFinished != null) {
            PermissionFlowFinished(true);
        }
    }

    public void PermissionsDenied(){
        if(PermissionFlowFinished != null){
            PermissionFlowFinished(false);
        }
    }

    // Gets called when the permissions request result comes back
    public void WritePermissionsGranted()
    {
        if(WritePermissionFlowFinished != null) {
            WritePermissionFlowFinished(true);
        }
    }

    public void WritePermissionsDenied()
    {
        if(WritePermissionFlowFinished != null){
            WritePermissionFlowFinished(false);
        }
    }

    /* ---------- HAS/REQUEST PERMISSION ----------
	*/

    public bool ShouldAskPermissionAgain(){
        // Rereads currentActivity before each check so the latest activity is passed to Java.
        m_UnityActivity = m_JavaClass.GetStatic<AndroidJavaObject>("currentActivity");
        return m_JavaObj.CallStatic<bool>("ShouldAskPermissionAgain", m_UnityActivity);
    }

    public bool HasMinimumPermissions(){
        m_UnityActivity = m_JavaClass.GetStatic<AndroidJavaObject>("currentActivity");
        return m_JavaObj.CallStatic<bool>("HasMinimumPermissions", m_UnityActivity);
    }

    private void RequestMinimumPermissions(){
        m_RequestedPermission = PermissionType.MINIMUM;
        // Passes the activity cached at the last check or at initialization.
        m_JavaObj.CallStatic("RequestMinimumPermissions", m_UnityActivity);
    }

    public bool HasWritePermissions()
    {
        m_UnityActivity = m_JavaClass.GetStatic<AndroidJavaObject>("currentActivity");
        return m_JavaObj.CallStatic<bool>("HasWritePermissions", m_UnityActivity);
    }

    private void RequestWritePermissions()
    {
        m_RequestedPermission = PermissionType.WRITE;
        m_JavaObj.CallStatic("RequestWritePermissions", m_UnityActivity);
    }
    
    //Google Android permissions related methods:
    // We're relying on the onFocus method to be called after the request permission
    // dialog box is closed, so we're doubling checking here.
    void OnApplicationFocus(bool focusStatus) {
        // Only a focus gain after a request triggers a recheck; the outcome is read by querying
        // HasMinimumPermissions or HasWritePermissions again rather than from a request result.
        if (m_RequestedPermission != PermissionType.NONE
            && focusStatus == true)
        {
            if (m_RequestedPermission == PermissionType.MINIMUM) {
                HandlePermissionCallback();
            } else {
                HandleWritePermissionCallback();
            }
            // Cleared after handling so a later focus change without a new request reports
            // nothing.
            m_RequestedPermission = PermissionType.NONE;
        }
    }

    private void HandlePermissionCallback() {
        if (HasMinimumPermissions()) {
            PermissionsGranted();
        } else {
            PermissionsDenied();
        }
    }

    private void HandleWritePermissionCallback()
    {
        if (HasWritePermissions()) {
            WritePermissionsGranted();
        } else
            WritePermissionsDenied();
    }

    public void StartPermissionRequest(){
        // If the permissions are already held, the callback fires at once with true and no dialog
        // is requested.
        if(!HasMinimumPermissions()){
            RequestMinimumPermissions();
        }else{
            if(PermissionFlowFinished != null){
                PermissionFlowFinished(true);
            }
        }
    }

    public void StartWritePermissionRequest()
    {
        if(!HasWritePermissions())
        {
            RequestWritePermissions();
        } else {
            if(WritePermissionFlowFinished != null)
            {
                WritePermissionFlowFinished(true);
            }
        }
    }

    public bool GooglePlayServicesInstalled(){
        return m_JavaObj.CallStatic<bool>("googlePlayServicesInstalled",m_UnityActivity);
    }
}
