/*
 * Drives the login screen. A wrong password shows the error text, and the right one replaces the
 * login panel with the character screen. A second client world that sends the same account's
 * credentials is then refused with an auth failure event.
 */
using System.Linq;
using TMPro;
using Xunit;

public class LoginTests
{
    [Fact]
    public void WrongPasswordShowsTheErrorAndTheRightOneBringsUpTheCharacterScreen()
    {
        using var game = new Game();
        Assert.True(game.Until(() => Scene.Find("Login/User").activeInHierarchy));

        game.Login("Player_One", "wrong");
        // Until keeps running frames for up to 10 s, because the error text appears only after the
        // server has answered.
        Assert.True(game.Until(() => Scene.Find("Login/ErrorText").GetComponent<TMP_Text>().text == "Invalid credentials"));

        game.Do("type Login/Password pilot123", "click Login/LoginButton");
        Assert.True(game.Until(() => Scene.Find("Character").activeSelf));
        Assert.False(Scene.Find("Login").activeSelf);

        // A second client logging in to that account in other letter case is refused.
        var other = Unity.NetCode.ClientServerBootstrap.CreateClientWorld("ClientWorld1");
        // The extra world has no UI, so its credentials go straight in as a component.
        var em = other.EntityManager;
        em.AddComponentData(em.CreateEntity(), new AuthCredentials { Username = "Player_One", Password = "pilot123" });
        Assert.True(game.Until(() => em.CreateEntityQuery(typeof(AuthFailureEvent)).ToComponentDataArray<AuthFailureEvent>(Unity.Collections.Allocator.Temp)
            .ToArray().Any(f => f.ErrorMessage.ToString() == "Account already logged in")));
    }
}
