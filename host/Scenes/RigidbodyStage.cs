using UnityEngine;

/// <summary>
/// The stage of the Rigidbody player (PlayerMove): ground, an enemy's attacking part with its
/// DamageArea, an elevator, a glass press, a can battle zone with its two Animator cans, a LifeResource
/// block, and the Dalmemex fan and radar (the fan pushes a player by its Rigidbody), a jointed wall,
/// a washing machine and two pools that float RUBBER and ICE bodies by their Rigidbody.
/// </summary>
public static class RigidbodyStage
{
    public const string Name = "RigidbodyStage";
    public static readonly Vector3 Start = new Vector3(0, 1.25f, 0);

    public static void Build()
    {
        PlayerRig.Ground("Ground", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
        var player = PlayerRig.BuildRigidbody(Start);
        var playerMask = (LayerMask)(1 << PlayerRig.PlayerLayer);

        var claw = PlayerRig.Obj("EnemyClaw", null, new Vector3(-8, 1, 0));
        var clawCollider = claw.AddComponent<BoxCollider>();
        clawCollider.isTrigger = true;
        PlayerRig.Add<DamageArea>(claw, ("attackableColliders", new Collider[] { clawCollider }));

        // The elevator's box hangs in a model turned so that its local back is down, at a hundred times scale.
        var elevator = PlayerRig.Obj("Elevator", null, new Vector3(10, 1, 0));
        elevator.transform.localScale = new Vector3(3, 2, 3);
        elevator.AddComponent<BoxCollider>().isTrigger = true;
        var frame = PlayerRig.Obj("ElevatorFrame", null, new Vector3(10, 0, 0));
        frame.transform.localRotation = Quaternion.Euler(-90, 0, 0);
        frame.transform.localScale = new Vector3(100, 100, 100);
        var box = PlayerRig.Obj("ElevatorBox", frame.transform, new Vector3(0, 0, 0.06f));
        box.transform.localScale = new Vector3(0.03f, 0.03f, 0.005f);
        box.AddComponent<BoxCollider>();
        var pressPoint = PlayerRig.Obj("ElevatorPressPoint", box.transform, new Vector3(0, 0, -0.6f));
        var gear = PlayerRig.Obj("ElevatorGear", frame.transform, new Vector3(0.03f, 0, 0.04f));
        PlayerRig.Add<ElevatorMove>(elevator, ("boxObj", pressPoint), ("halfSize", new Vector3(3, 1, 3)), ("direction", Vector3.down),
            ("length", 1f), ("mask", playerMask), ("box", box), ("gears", new[] { gear }));

        PlayerRig.Add<GlassPress>(PlayerRig.Obj("GlassPress", null, new Vector3(20, 4, 0)),
            ("halfSize", new Vector3(3, 2, 3)), ("direction", Vector3.down), ("length", 3f), ("mask", playerMask));

        var zone = PlayerRig.Obj("CanBattleZone", null, new Vector3(-20, 1, 0));
        zone.transform.localScale = new Vector3(4, 2, 4);
        zone.AddComponent<BoxCollider>().isTrigger = true;
        var wall = PlayerRig.Obj("BattleWall", null, new Vector3(-20, 0, 6), false);
        wall.transform.localScale = new Vector3(0.9f, 0f, 0.9f);
        var damage = player.GetComponent<Damage_Manager>();
        var targets = new[] { EnemiesScene.AnimCan("CanLeft", new Vector3(-24, 0.5f, 4), player, damage), EnemiesScene.AnimCan("CanRight", new Vector3(-16, 0.5f, 4), player, damage) };
        foreach (var can in targets) can.SetActive(false);
        PlayerRig.Add<CanBattleZone>(zone, ("wallObj", wall), ("targetScale", new Vector3(8, 4, 1)), ("targets", targets),
            ("rewards", PlayerRig.Obj("Rewards", null, new Vector3(-20, 1, 8), false)));

        PlayerRig.Ground("Target", new Vector3(30, 0.5f, 0), new Vector3(2, 1, 2)).AddComponent<LifeResource>().HP = 3;

        // The Dalmemex fan, which pushes a player (with its Rigidbody) along where it blows, and the radar.
        var fan = PlayerRig.Obj("DalmemexFan", null, new Vector3(0, 1, -30));
        fan.layer = PlayerRig.GroundLayer;
        var fanZone = fan.AddComponent<BoxCollider>();
        fanZone.isTrigger = true;
        fanZone.size = new Vector3(6, 2, 6);
        PlayerRig.Add<Dalmemex_Fan>(fan, ("lifeS", fan.AddComponent<LifeResource>()), ("centerObj", fan.transform),
            ("vecObj", PlayerRig.Obj("DalmemexFanFront", fan.transform, Vector3.forward).transform), ("player", GameObject.Find("Matel")));
        var radar = PlayerRig.Obj("DalmemexRadar", null, new Vector3(10, 1, -30));
        radar.layer = PlayerRig.GroundLayer;
        radar.AddComponent<BoxCollider>();
        radar.AddComponent<Animator>();
        radar.AddComponent<LifeResource>();
        radar.AddComponent<Dalmemex_Radar>();

        // A wall of jointed pieces that a METAL body breaks when it meets it faster than a walk, as in a fall
        // onto it, and the washing machine that throws the player.
        PlayerRig.Add<Wall_MetalJugement>(player, ("PlayerSpeed", 5f));
        var jointWall = PlayerRig.Obj("JointWall", null, new Vector3(-10, 0, 15));
        var joints = new FixedJoint[3];
        for (int i = 0; i < 3; i++)
        {
            var piece = PlayerRig.Obj("WallPiece" + i, jointWall.transform, new Vector3(i - 1, 1.5f, 0));
            piece.transform.localScale = new Vector3(1, 3, 1);
            piece.AddComponent<BoxCollider>();
            piece.AddComponent<Rigidbody>();
            joints[i] = piece.AddComponent<FixedJoint>();
        }
        PlayerRig.Add<DestoryWall>(jointWall, ("fixedjoint", joints));
        var washer = PlayerRig.Obj("WashingMachine", null, new Vector3(10, 1, 15));
        washer.AddComponent<BoxCollider>().isTrigger = true;
        PlayerRig.Add<WashingShoot>(washer, ("body", washer), ("vecObj", PlayerRig.Obj("WashingMouth", washer.transform, new Vector3(0, 1, 1))), ("player", player));

        // The pools with their floating cargo; the player floats in them as RUBBER. The camera's trigger shows the overlay underwater.
        var camera = GameObject.Find("Main Camera");
        camera.AddComponent<SphereCollider>().isTrigger = true;
        camera.AddComponent<Rigidbody>().isKinematic = true;
        PlayerRig.Box("WaterPool", new Vector3(0, 2, 40), new Vector3(4, 4, 4), true).AddComponent<Water>().upSpeed = 2f;
        Prototype.Body("RubberFloat", new Vector3(0, 1, 40), "RUBBER", Vector3.one);
        var pool = PlayerRig.Box("BuoyancyPool", new Vector3(10, 1, 40), new Vector3(4, 2, 4), true);
        PlayerRig.Add<Buoyancy>(pool, ("waterImage", PlayerRig.Obj("WaterOverlay", null, default, false)), ("playerCamera", camera));
        Prototype.Body("IceFloat", new Vector3(10, 0.5f, 40), "ICE", Vector3.one);
    }
}
