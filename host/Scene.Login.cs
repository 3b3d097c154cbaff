// The scene, login part: the login canvas with LoginUIBridge and the canvases it switches between.
using UnityEngine;

public static partial class Scene
{
    static void BuildLogin()
    {
        // The bridge stays active while it switches the canvases (its coroutine runs on it).
        var bridge = Make("LoginUI").AddComponent<LoginUIBridge>();
        var login = Make("Login");
        login.AddComponent<Canvas>();
        bridge.user = Input("Login/User", false, 32);
        bridge.password = Input("Login/Password", true, 32);
        bridge.errorText = Text("Login/ErrorText");
        bridge.loginCanvas = login;
        Button("Login/LoginButton", "Login", bridge.OnLogin);
        Button("Login/QuitButton", "Quit", bridge.OnQuit);

        bridge.charCanvas = Make("Character", false);
        bridge.charCanvas.AddComponent<Canvas>();
        bridge.playerCanvas = Make("Player", false);
        bridge.playerCanvas.AddComponent<Canvas>();
    }
}
