// The scene, chat and admin part: the chat box on the player HUD (ChatUIManager with its input field,
// message list, line prefab and scroll view) and the admin console (AdminConsoleUI with its panel,
// target name field and the three command buttons).
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    static partial void ClientChat()
    {
        var chat = Make("Player/Chat").AddComponent<ChatUIManager>();
        chat.inputField = Input("Player/Chat/Input");
        chat.scrollRect = Make("Player/Chat/Scroll").AddComponent<ScrollRect>();
        chat.messageContainer = Make("Player/Chat/Scroll/Messages").transform;
        chat.messagePrefab = EngineLoop.CreatePrefab("Line").AddComponent<TextMeshProUGUI>();

        var admin = Make("Admin").AddComponent<AdminConsoleUI>();
        Make("Admin/Panel").AddComponent<Canvas>();
        Set(admin, "adminPanel", Find("Admin/Panel"));
        Set(admin, "targetPlayerInput", Input("Admin/Panel/Target"));
        Button("Admin/Panel/TeleportButton", "Teleport", admin.TeleportToPlayer);
        Button("Admin/Panel/BringButton", "Bring", admin.BringPlayer);
        Button("Admin/Panel/BringAllButton", "Bring all", admin.BringAll);
    }
}
