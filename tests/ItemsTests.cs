using System.Linq;
using com.puzzle.minigame.views;
using UnityEngine;
using Xunit;

/// <summary>
/// The level items, each in the level made for it (chapters 12-19, levels 13-20): they are built from the level
/// rows, then tapped, cut or touched (host contacts) as a player's game would, and do what their code does.
/// </summary>
public class ItemsTests
{
    private static Transform SceneGoods => GameObject.Find("SceneGoods").transform;

    private static Transform Single(string name)
    {
        return Assert.Single(GameFixture.Goods(name));
    }

    private static double Area(Transform piece)
    {
        return piece.GetComponent<Slicer2D>().GetPolygon().ToWorldSpace(piece).GetArea();
    }

    private static Rigidbody2D Body(Transform t)
    {
        return t.GetComponent<Rigidbody2D>();
    }

    [Fact]
    public void BombExplodesOnAPressAndReleaseOverIt()
    {
        // Level 13: the bomb at (-1.5, 0), a box at (-1.5, 2) reaching past the blast circle (radius 2).
        GameFixture.Enter(12);
        // A press on it, released away from it, leaves it.
        GameFixture.Cut(-1.5f, 0f, 3.5f, 0f);
        Assert.NotNull(GameObject.Find("SceneGoods/bomb"));

        GameFixture.Click("SceneGoods/bomb");
        Assert.Null(GameObject.Find("SceneGoods/bomb"));
        Assert.NotNull(GameObject.Find("Effects_Boom(Clone)"));
        // What lay inside the blast is dropped: the box's top strip is left.
        Transform box = Single("Box");
        Assert.InRange(Area(box), 0.2, 0.8);
        Assert.All(box.GetComponent<Slicer2D>().GetPolygon().ToWorldSpace(box).pointsList,
            p => Assert.True(Vector2.Distance(p.ToVector2(), new Vector2(-1.5f, 0f)) > 1.9f));
        EngineLoop.Run(2f);
        Assert.Null(GameObject.Find("Effects_Boom(Clone)"));
    }

    [Fact]
    public void MyBombCutBlastsAroundAndRestartsTheLevelWhenItCutsTheCat()
    {
        // Level 14: MyBomb at (0, -2.3) just above the cat (0, -3.5); a box at (1.5, -3.5).
        GameFixture.Enter(13);
        Host.Drag(GameFixture.ToScreen(-0.8f, -2.3f), GameFixture.ToScreen(0.8f, -2.3f));
        Assert.Empty(GameFixture.Goods("MyBomb"));
        Assert.NotNull(GameObject.Find("Effects_Boom(Clone)"));
        Assert.InRange(Area(Single("Box")), 0.3, 0.99);
        // The cat lay within the drop circle (radius 2): all of it went.
        EngineLoop.Frame();
        Assert.Empty(GameFixture.Goods("Cat"));

        // The cut cat loses the level: it is built again.
        EngineLoop.Run(0.5f);
        Assert.True(CuttingGame.instance.isOpenView);
        Assert.Single(GameFixture.Goods("MyBomb"));
        Single("Cat");
        Assert.Equal(1.0, Area(Single("Box")), 3);
    }

    [Fact]
    public void MagnetPullsAlongItsAxisAndHoldsWhatTouchesIt()
    {
        // Level 15: the magnet at (2.3, 0.5) reaches 3 units to its left, where the box is.
        GameFixture.Enter(14);
        Transform magnet = Single("Magnet");
        Assert.Equal(RigidbodyType2D.Static, Body(magnet).bodyType);
        Assert.False(magnet.Find("Range").gameObject.activeSelf);
        Rigidbody2D box = Body(Single("Box"));

        EngineLoop.Contact(magnet.gameObject, box.gameObject);
        EngineLoop.Run(0.2f);
        // 6 x mass 2 x 0.05 = 0.6 per physics step, along -right.
        Assert.True(box.addedForce.x < -0.6f * 5);
        Assert.Equal(0f, box.addedForce.y, 4);

        EngineLoop.Contact(magnet.Find("body").gameObject, box.gameObject);
        Assert.Equal(RigidbodyType2D.Static, box.bodyType);
        Assert.Equal(0f, box.gravityScale);
        Vector2 held = box.addedForce;
        EngineLoop.Run(0.2f);
        Assert.Equal(held, box.addedForce);
    }

    [Fact]
    public void BlackHoleSwirlsBodiesToItsCentre()
    {
        // Level 15: the black hole at (-1, -1.5), the fish hanging above it at (-1, 1.8).
        GameFixture.Enter(14);
        Transform hole = Single("BlackHole");
        Transform fish = SceneGoods.Cast<Transform>().Single(t => t.GetComponent<Fish>());
        Rigidbody2D body = Body(fish);

        EngineLoop.Contact(hole.gameObject, fish.gameObject);
        EngineLoop.Run(0.2f);
        // Sideways to the centre (a swirl), pulled and turned toward it.
        Vector2 toCentre = ((Vector2)(hole.position - fish.position)).normalized;
        Assert.Equal(0.3f, body.velocity.magnitude, 3);
        Assert.Equal(0f, Vector2.Dot(body.velocity, toCentre), 3);
        Assert.True(Vector2.Dot(body.addedForce, toCentre) > 0.99f * body.addedForce.magnitude);
        Assert.True(body.addedTorque > 0f);
        // The hole itself rocks to and fro.
        Assert.NotEqual(0f, hole.eulerAngles.z);

        EngineLoop.ContactExit(hole.gameObject, fish.gameObject);
        Vector2 pulled = body.addedForce;
        EngineLoop.Run(0.2f);
        Assert.Equal(pulled, body.addedForce);
    }

    [Fact]
    public void MagnetRangeShowsInEditorMode()
    {
        GameFixture.Enter(14);
        ConfigSettings.Configs.EDITOR_MODEL = true;
        try
        {
            GameFixture.Click("game_restart", 0.5f);
            Assert.True(Single("Magnet").Find("Range").gameObject.activeSelf);
            Assert.True(Single("BlackHole").Find("Range").gameObject.activeSelf);
        }
        finally
        {
            ConfigSettings.Configs.EDITOR_MODEL = false;
        }
    }

    [Fact]
    public void GearTurnsWithWhatItHolds()
    {
        // Level 16: the gear at (1, 0.5) turns at 90 degrees a second (the row's selfRotateSpeed) and holds the
        // plank that lies across it.
        GameFixture.Enter(15);
        Transform gear = Single("Gear");
        Transform plank = Single("Plank");
        Assert.Equal(90f, gear.GetComponent<Gear>().rotatespeed);
        Assert.Same(gear, plank.parent);
        Assert.Same(Body(plank), gear.GetComponent<HingeJoint2D>().connectedBody);
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, Body(plank).constraints);

        float before = gear.eulerAngles.z;
        EngineLoop.Run(0.5f);
        Assert.Equal(45f, gear.eulerAngles.z - before, 0);
        Assert.Equal(gear.eulerAngles.z, plank.eulerAngles.z, 3);
    }

    [Fact]
    public void PatrolGoesToAndFroAndCarriesItsRider()
    {
        // Level 16: the platform at (1, -2.5) goes to (1, -1.5) in 1 s after 0.5 s, and back; a box stands on it.
        GameFixture.Enter(15);
        Transform platform = Single("Platform");
        Rigidbody2D rider = Body(Single("Box"));
        Assert.Equal(RigidbodyType2D.Kinematic, Body(platform).bodyType);

        // Entering took 0.5 s: the platform sets off now.
        EngineLoop.Contact(platform.gameObject, rider.gameObject);
        EngineLoop.Run(0.5f);
        Assert.InRange(platform.position.y, -2.1f, -1.9f);
        // The rider goes up with it, at the platform's speed over the last physics step (1 unit/s; a frame may
        // hold two steps).
        Assert.InRange(rider.velocity.y, 0.5f, 2.5f);
        Assert.Equal(0f, rider.velocity.x);

        EngineLoop.Run(0.5f);
        Assert.Equal(-1.5f, platform.position.y, 2);
        EngineLoop.Run(1f);
        Assert.InRange(platform.position.y, -2.1f, -1.9f);
        Assert.InRange(rider.velocity.y, -2.5f, -0.5f);
        EngineLoop.Run(0.5f);
        Assert.Equal(-2.5f, platform.position.y, 2);
        Assert.Equal(1f, platform.position.x);
    }

    [Fact]
    public void RocketFiresOnATapAndGoesOffScreen()
    {
        // Level 17: the rocket at (1.5, -1), turned to point left.
        GameFixture.Enter(16);
        Transform rocket = Single("Rocket");
        rocket.rotation = Quaternion.Euler(0, 0, 90);
        EngineLoop.Run(0.5f);
        Assert.Equal(1.5f, rocket.position.x);

        GameFixture.Click("SceneGoods/Rocket", 0.5f);
        Assert.InRange(rocket.position.x, -2f, -1f);
        Assert.Equal(-1f, rocket.position.y, 3);
        // Past the left of the screen it is gone.
        EngineLoop.Run(1.5f);
        Assert.Empty(GameFixture.Goods("Rocket"));
    }

    [Fact]
    public void SpringSquashesWhenSomethingLandsOnIt()
    {
        // Level 17: the spring at (-1.5, -3.8).
        GameFixture.Enter(16);
        Transform top = Single("spring_top");
        Transform middle = Single("spring_meddle");
        GameObject cat = Single("Cat").gameObject;

        EngineLoop.Contact(top.gameObject, cat);
        EngineLoop.Run(0.05f);
        Assert.NotEqual(Vector3.one, middle.localScale);
        Assert.True(top.localPosition.y < 0.472f);
        EngineLoop.Run(0.3f);
        Assert.Equal(Vector3.one, middle.localScale);

        EngineLoop.ContactExit(top.gameObject, cat);
        EngineLoop.Run(0.3f);
        Assert.Equal(0.472f, top.localPosition.y, 3);
        Assert.Equal(Vector3.zero, middle.localPosition);
    }

    [Fact]
    public void StarIsCollectedByTheCat()
    {
        // Level 17: the star at (0, -1).
        GameFixture.Enter(16);
        Transform star = Single("Star");
        GameObject effect = SceneGoods.Cast<Transform>().Single(t => t.name == "Effects_Star(Clone)").gameObject;
        Assert.False(effect.activeSelf);
        Assert.Equal(star.position, effect.transform.position);

        EngineLoop.Contact(star.gameObject, Single("Rope").gameObject);
        Assert.False(effect.activeSelf);

        EngineLoop.Contact(star.gameObject, Single("Cat").gameObject);
        Assert.True(effect.activeSelf);
        EngineLoop.Run(1.1f);
        Assert.Equal(Vector3.zero, star.localScale);
    }

    [Fact]
    public void AnchorHoldsWhatLiesUnderItAndLetsGoOfTheCutOffPart()
    {
        // Level 18: the nail at (-0.3, 0.3) on a board from x -0.7 to 1.7.
        GameFixture.Enter(17);
        Transform nail = Single("Anchor");
        Transform board = Single("Box");
        HingeJoint2D joint = nail.GetComponent<HingeJoint2D>();
        Assert.Same(nail, board.parent);
        Assert.Same(Body(board), joint.connectedBody);
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, Body(board).constraints);

        // Cut through the board right of the nail: the nailed part stays held, the other goes free.
        GameFixture.Cut(0.5f, 1f, 0.5f, -0.5f);
        Transform[] pieces = GameFixture.Goods("Box");
        Assert.Equal(2, pieces.Length);
        Transform held = pieces.Single(p => p.GetComponent<Collider2D>().OverlapPoint(nail.position));
        Transform free = pieces.Single(p => p != held);
        Assert.Same(nail, held.parent);
        Assert.Same(Body(held), joint.connectedBody);
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, Body(held).constraints);
        Assert.Same(SceneGoods, free.parent);
        Assert.Equal(RigidbodyConstraints2D.None, Body(free).constraints);
    }

    [Fact]
    public void VanishingGoodsLoseTheirPiecesHalfASecondAfterACut()
    {
        // Level 20: a glass shelf from x -2 to 0 at y -1, under the fish.
        GameFixture.Enter(19);
        GameFixture.Cut(-1f, -0.5f, -1f, -1.5f);
        EngineLoop.Run(0.3f);
        Assert.Equal(2, GameFixture.Goods("GlassBox").Length);
        EngineLoop.Run(0.2f);
        Assert.Empty(GameFixture.Goods("GlassBox"));
    }

    [Fact]
    public void RopeCheckerFollowsWhatHangsOnTheRopeAndGoesWithIt()
    {
        // Level 18: a small plank hangs on a rope from (-1.8, 4). (The fish's checker goes when the cat swaps the
        // fish for a new one at start.)
        GameFixture.Enter(17);
        Transform plank = Single("Plank");
        Transform checker = Single("RopeChecker");
        Assert.Equal(plank.position, checker.position);
        Assert.Equal(RigidbodyType2D.Dynamic, Body(plank).bodyType);

        plank.position += new Vector3(0.5f, -1f, 0f);
        EngineLoop.Frame();
        Assert.Equal(plank.position, checker.position);

        Object.Destroy(plank.gameObject);
        EngineLoop.Run(0.1f);
        Assert.Empty(GameFixture.Goods("RopeChecker"));
    }
}
