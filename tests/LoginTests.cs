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
        Assert.True(game.Until(() => Scene.Find("Login/ErrorText").GetComponent<TMP_Text>().text == "Invalid credentials"));

        game.Do("type Login/Password pilot123", "click Login/LoginButton");
        Assert.True(game.Until(() => Scene.Find("Character").activeSelf));
        Assert.False(Scene.Find("Login").activeSelf);
    }
}
