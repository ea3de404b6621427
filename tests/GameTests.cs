using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void AGameStartsThroughTheGuideAndTheJoystickMovesTheBall()
    {
        Game.Boot();
        Game.Start();
        Assert.True(Game.Run(10, () => Application.loadedLevelName == "LogoAnim"));
        Application.LoadLevel("MainInterface");
        Game.Run(0.2f);
        GameObject.Find("ClientManage").GetComponent<ClientManage>().SelectRoom();
        Assert.Equal("NewbieGuide", Application.loadedLevelName);
        GameObject.Find("NewbieGuide").GetComponent<NewbieGuide>().EndNewbieGuide();
        Assert.True(Game.Run(10, () => GameObject.Find("PlayerParent").transform.childCount == 1));

        Transform ball = GameObject.Find("PlayerParent").transform.GetChild(0);
        Host.Send(GameObject.Find("Joystick").GetComponent<JoystickManager>(), "OnDrag", new Vector2(0, 5));
        float y = ball.position.y;
        Game.Fast(1);
        Assert.True(ball.position.y > y + 3);
        Assert.StartsWith("体重:", GameObject.Find("MainGameUI/SizeLable").GetComponent<UILabel>().text);
    }
}
