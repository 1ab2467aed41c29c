namespace Melravan.SDK
{
    /// <summary>
    /// A module of MelravanSdkUtils: OnInit once the SDK has initialised, OnDestroy when the SDK object goes.
    /// </summary>
    public interface IMelravanSDKListener
    {
        void OnInit();

        void OnDestroy();
    }
}
