/*
 * A player controller that moves a Rigidbody relative to the active camera and changes speed, jump
 * force and mass by the object's tag METAL, RUBBER or GLASS. Each Update refreshes sound levels
 * and the falling effect, then either runs MainMove or, while shattered, only waits for the key
 * that reassembles. It then copies that tag's stats from the arrays, indexed 0 metal, 1 rubber, 2
 * glass. MainMove handles camera switching, walking, knockback, ground checks, slope alignment,
 * jumps and material skills. KnockBack stores a push that the next MainMove applies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;
using Cinemachine;
using UnityEngine.SceneManagement;

public class PlayerMove : MonoBehaviour
{
    [Header("移動速度")]
    [SerializeField]
    private float speed;

    [Header("各素材別速度変更")]
    [Material_TextName("METAL", "RUBBER", "GLASS", "追加するな")]
    [SerializeField]
    private float[] spchen;

    [Header("ジャンプ力")]
    [SerializeField]
    private float jumpPow;

    [Header("各素材別ジャンプ力変更")]
    [Material_TextName("METAL", "RUBBER", "GLASS", "追加するな")]
    [SerializeField]
    private float[] jpchen;

    [Header("各素材別重さ変更")]
    [Material_TextName("METAL", "RUBBER", "GLASS", "追加するな")]
    [SerializeField]
    private float[] _mass;

    [Header("ジャンプ後からヒップドロップ可能までの時間")]
    public float HipDropTime;
    [Header("落下速度")]
    public float FallSpeed;
    [Header("プレイヤーの体本体")]
    [SerializeField]
    private GameObject Body;
    [Header("プレイヤーのハート")]
    [SerializeField]
    private GameObject Heart;
    private Transform MoveHeart;
    /// <summary>
    /// Heart position recorded every Update; GlassSkill uses it to place the rebuilt body.
    /// </summary>
    private Vector3 Heartpos;


    [Header("初期地点")]
    public Vector3 StartPos;

    

    [Header("シーン内メインカメラ")]
    [SerializeField]
    private GameObject cam;

    [Header("PAD用シーン内メインカメラ")]
    [SerializeField]
    private GameObject cam2;

    [NonSerialized]
    public bool usePad = false;

    [HideInInspector]
    private float timeStaySky;

    [Header("接地判定可能なレイヤー")]
    [SerializeField]
    private LayerMask mask;
    [Header("接地判定可能なレイヤー(傾きの影響を受けない)")]
    [SerializeField]
    private LayerMask GroundLM;
    [Header("各素材アクション（変更不可）")]
    public MatHipAtk[] attacks;
    [Header("各素材アクション用プレハブ")]
    [SerializeField]
    private GameObject dropEffect;
    [SerializeField]
    private GameObject power_Metal;
    [SerializeField]
    private GameObject body_Glass;
    [SerializeField]
    private GameObject eye_Glass;
    [SerializeField]
    private GameObject Broke_Glass;
    [SerializeField]
    private GameObject Particle_Glass;
    /// <summary>
    /// True while the glass body is shattered; CanBattleZone will not start while it is set.
    /// </summary>
    [HideInInspector]
    public bool flag_Glass;
    /// <summary>
    /// True while the rubber body is flattened; it halves speed and changes how jump input is
    /// handled.
    /// </summary>
    [HideInInspector]
    public bool flag_Rubber;
    [Serializable]
    public class MatHipAtk
    {
        public string matTag;
        public UnityEvent action;
    }
    [Header("PauseUIPrefab入れ場")]
    public GameObject _pauseUI;


    private SkinnedMeshRenderer mesh;
    [SerializeField]
    private KeyController keyController;
    private float yRot;
    private float speedchange;
    private float jumpPowerchange;

    bool canJump = true;

    Rigidbody rb, hrgb;

    [Header("シーン内メインカメラ_CharaCont")]
    private CinemachineFreeLook cfl;
    private CinemachineFreeLook cfl2;
   


    private bool hipAttacked;

    private Animator anim;

    /// <summary>
    /// Pending knockback force, set by KnockBack and consumed once by MainMove.
    /// </summary>
    Vector3 kbPow = Vector3.zero;
    [HideInInspector]
   public Vector3 dir;
    private bool kbNow;
    /// <summary>
    /// True from the frame a knockback is applied until a downward-moving landing; while set, input
    /// does not drive velocity.
    /// </summary>
    private bool kbFlying;
    private bool OnDamage;
    Collider Heart_collider;

    [Header("CRIWARESuperviser")]
    public GameObject soundManeger;
    CriOperater mainSpeaker;
    float sendLevel = 1;
    private CriWare.CriAtomSource _audio;
    private CriWare.CriAtomSource dropEffectAtom;

    /// <summary>
    /// Frames left before a hard metal landing can fire IronSkill again; counted down once per
    /// Update, so the time depends on frame rate.
    /// </summary>
    private int MetHipCT = 30;
    [HideInInspector]
    public bool exGround = false;

    // スクリプトの初期化
    void Start()
    {
      
        rb = GetComponent<Rigidbody>();
        rb.velocity= Vector3.zero;
        hrgb = Heart.GetComponent<Rigidbody>();
        Heart_collider = Heart.GetComponent<SphereCollider>();
        cfl = cam.GetComponent<CinemachineFreeLook>();
        cfl2 = cam.GetComponent<CinemachineFreeLook>();
        anim = GetComponent<Animator>();
        // Placed at StartPos at scene start, whatever its position in the scene.
        gameObject.transform.position = StartPos;
        mesh = Body.GetComponent<SkinnedMeshRenderer>();

        mainSpeaker = soundManeger.GetComponent<CriOperater>();
        sendLevel = mainSpeaker.mainVolumeControll();
        _audio = (CriWare.CriAtomSource)GetComponent("CriAtomSource");

        dropEffectAtom = dropEffect.GetComponent<CriWare.CriAtomSource>();
    }


    // スクリプトの更新
    void Update()
    {
        // A hip drop cannot survive into the shattered or flattened states, so landing then
        // invokes no attack.
        if (flag_Glass || flag_Rubber)
        {
            hipAttacked = false;
        }

        dropEffectAtom.SetBusSendLevel(0, sendLevel);
        // True while hip dropping or falling faster than FallSpeed; with FallSpeed 10, a y
        // velocity of -12 gives 12 > 10.
        bool setAc = hipAttacked || rb.velocity.y * -1 > FallSpeed;
        if (!setAc)
        {
            dropEffectAtom.Pause(true);
            dropEffect.SetActive(setAc);
        }
        else if (!flag_Glass)
        {
            dropEffectAtom.Pause(false);
            dropEffect.SetActive(setAc);
        }

        if (flag_Glass)
        {
            // While shattered, either key reassembles the body through GlassSkill.
            if (keyController.HipDropKeyDown() || keyController.JumpKeyDown())
            {
                GlassSkill();
            }
        }
        else
        {
            MainMove();
        }


        // The stats are applied after MainMove has run, so a tag change moves the body with the
        // new values only from the next frame.
        if (gameObject.CompareTag("METAL"))
        {
            speedchange = spchen[0];
            jumpPowerchange = jpchen[0];
            rb.mass = _mass[0];
            Heart.SetActive(false);
        }
        if (gameObject.CompareTag("RUBBER"))
        {
            if (flag_Rubber)
            {
                // Flattened rubber moves at half its speed; a multiplier of 1.2 becomes 0.6.
                speedchange = spchen[1]/2;
            }
            else
            {
                speedchange = spchen[1];
            }
            jumpPowerchange = jpchen[1];
            rb.mass = _mass[1];
            Heart.SetActive(false);
        }
        if (gameObject.CompareTag("GLASS"))
        {
            speedchange = spchen[2];
            jumpPowerchange = jpchen[2];
            rb.mass = _mass[2];
            Heart.SetActive(true);
        }
            // Recorded every frame, even while the heart is inactive, so GlassSkill has a recent
            // position.
            MoveHeart = Heart.transform;
            Heartpos = MoveHeart.position;


        if (MetHipCT > 0) MetHipCT--;

        //CRI
        sendLevel = mainSpeaker.mainVolumeControll();
        _audio.SetBusSendLevel(0, sendLevel);
        }

    /********************************************************************************/
    /*
    /*      ★      移動,技挙動まわり     ★
    /* 
    /********************************************************************************/

    public void  MainMove() 
    {
        Vector3 movePos = new Vector3(0.0f, 0.0f, 0.0f);
        float rStickX = Input.GetAxis("RStickLR");
        float rStickY = Input.GetAxis("RStickUpDown");
        float horizontal = Input.GetAxis("Mouse X");
        float vertical = Input.GetAxis("Mouse Y");
        // Right-stick movement beyond 0.01 switches to the pad camera by giving cam2 the higher
        // Cinemachine priority.
        if (rStickX >= 0.01 || rStickX <= -0.01 || rStickY >= 0.01 || rStickY <= -0.01)
        {
            if (!usePad)
            {
                usePad = true;

                cam2.GetComponent<CinemachineFreeLook>().Priority = 10;
                cam.GetComponent<CinemachineFreeLook>().Priority = 1;
            }
        }
        // Mouse movement beyond 0.1 switches back to cam.
        if (horizontal >= 0.1 || horizontal <= -0.1 || vertical >= 0.1 || vertical <= -0.1)
        {
            if (usePad)
            {
                usePad = false;
                cam2.GetComponent<CinemachineFreeLook>().Priority = 1;
                cam.GetComponent<CinemachineFreeLook>().Priority = 10;
            }
        }
            // Pressing any of joystick buttons 0 to 13 also switches to the pad camera.
            for (int i = 0; i < 14; i++)
            {
                if (Input.GetKeyDown("joystick button " + i) && !usePad)
                {
                    usePad = true;
                    cam2.GetComponent<CinemachineFreeLook>().Priority = 10;
                    cam.GetComponent<CinemachineFreeLook>().Priority = 1;
                }
            }

        if (usePad)
        {
            // The vector from camera to player; after flattening and normalizing it is the
            // walk-forward direction.
            dir = transform.position - cam2.transform.position;
        }
        else
        {
            dir = transform.position - cam.transform.position;
        }
        // Within 4 units of the camera an opaque body loses 200/255 of alpha (about 0.78), from
        // 1.0 to about 0.22. Beyond 4 units, an alpha of at most 0.4 gets it back. The thresholds
        // keep each step from repeating every frame. Glass is excluded.
        if (dir.magnitude <= 4f && mesh.material.color.a >= 0.9 && !gameObject.CompareTag("GLASS"))
        {
            mesh.material.color -= new Color32(0, 0, 0, 200);
        }
        if (dir.magnitude > 4f && mesh.material.color.a <= 0.4 && !gameObject.CompareTag("GLASS"))
        {
            mesh.material.color += new Color32(0, 0, 0, 200);
        }
        // Dropping the height before normalizing keeps a tilted camera from slowing the walk.
        dir.y = 0;
        dir.Normalize();


        bool walking = false;

        float h = Input.GetAxis("Horizontal");
        float v = Input.GetAxis("Vertical");
        
        // Key or stick past 0.5. Combined directions are added here, and normalizing later keeps
        // diagonals from being faster.
        if (Input.GetKey(KeyController.MoveFowordKey) || v >= 0.5)
        {
            movePos += dir;
            walking = true;
        }
        if (Input.GetKey(KeyController.MoveBackKey) || v <= -0.5)
        {
            movePos -= dir;
            walking = true;
        }
        if (Input.GetKey(KeyController.MoveLeftKey) || h <= -0.5)
        {
            movePos += MoveAD(true, dir);
            walking = true;
        }
        if (Input.GetKey(KeyController.MoveRightKey) || h >= 0.5)
        {
            movePos += MoveAD(false, dir);
            walking = true;
        }

        anim.SetBool("walk", walking);    
        anim.SetBool("hipDrop", hipAttacked);

        // A knockback is applied once. After that, kbFlying blocks input-driven velocity until the
        // player comes down on the ground again.
        bool kbStart = kbNow && !kbFlying;
        if (kbStart)
        {
            rb.velocity = Vector3.zero;
            Debug.Log(kbPow);
            rb.AddForce(kbPow);
            kbPow = Vector3.zero;
            kbNow = false;
            kbFlying = true;
        }
        else if (!kbFlying)
        {
            // Only horizontal velocity is set, so gravity and jump speed carry on; with no input
            // the body stops at once.
            rb.velocity = movePos.normalized * speed * speedchange + new Vector3(0, rb.velocity.y, 0);
        }

        Quaternion qr = new Quaternion();

        if (movePos != Vector3.zero)
        {
            qr = Quaternion.LookRotation(movePos);
            // Slerp clamps its factor at 1, so a large speed times deltaTime simply snaps to the
            // move direction.
            qr = Quaternion.Slerp(transform.rotation, qr, Time.deltaTime * speed * speedchange);
            transform.rotation = qr;
        }
        else
        {
            rb.angularVelocity = Vector3.zero;
        }

        // 接地判定
        RaycastHit[] hitObject = SphereColliderGetter(this.transform.position, 1f, 1.5f);
        exGround = false;
        for (int i = 0; i < hitObject.Length; i++)
        {
            if (hitObject[i].collider != null && !hitObject[i].collider.transform.GetComponent<Collider>().isTrigger)
            {
                exGround = true;
            }
        }

        // 地面との角度に合わせて回転
        Ray rayA = new Ray(transform.position, -transform.up);
        Debug.DrawRay(rayA.origin, rayA.direction * 30, Color.red);
        RaycastHit hit;
        // On a slope of at most 50 degrees, turns up to 1 degree per frame so the player's up axis
        // moves toward the surface normal.
        if (Physics.Raycast(rayA.origin, rayA.direction, out hit, 30, mask))
        {
            if (Vector3.Angle(Vector3.up, hit.normal) <= 50)
            {
                Quaternion rot = Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation;
                transform.rotation = Quaternion.RotateTowards(transform.rotation, rot, 1);
                Body.transform.rotation = Quaternion.RotateTowards(transform.rotation, rot, 1);
            }
        }

        if (exGround)
        {
            // The knockback ends when the body comes down: not while it rises, nor in the frame it
            // starts, whose push reaches the body at the next step.
            if (!kbStart && rb.velocity.y <= 0) kbFlying = false;
            timeStaySky = 0;
            // Coming down on the ground again ends the no-jump time after a rubber spring.
            if (rb.velocity.y <= 0) canJump = true;
            if (hipAttacked)
            {
                foreach (var attack in attacks)
                {
                    if (this.gameObject.tag == attack.matTag)
                    {
                        attack.action.Invoke();
                        break;
                    }
                }
                hipAttacked = false;
            }
            else if (rb.velocity.y * -1 > FallSpeed && !flag_Rubber && !flag_Glass)
            {
                    if (this.gameObject.CompareTag("METAL") && MetHipCT <= 0)
                    {
                        IronSkill();
                    }
                       
                    if (this.gameObject.CompareTag("RUBBER"))
                    {
                        RubberSkill();
                    }
                    if (this.gameObject.CompareTag("GLASS"))
                    {
                        GlassSkill();
                    }
            }

            else if (keyController.JumpKeyDown() && !flag_Rubber)
            {
                if (_pauseUI.GetComponent<PauseUI>().OnPause == false)
                {
                    // Force scaled by mass is applied for one step, so the velocity gained does
                    // not depend on mass.
                    if (canJump) { rb.AddForce(Vector3.up * rb.mass * jumpPow * jumpPowerchange); }
                }

                //体が金属だったら金ジャンプへ
                if (this.tag == "METAL")
                {
                    _audio.cueSheet = "Metal_SFX";
                    _audio = this.GetComponent<CriWare.CriAtomSource>();
                    _audio.Play(1);
                }
                //体がゴムだったらゴムジャンプへ
                if (this.tag == "RUBBER")
                {
                    _audio.cueSheet = "Rubber_SFX";
                    _audio = this.GetComponent<CriWare.CriAtomSource>();
                    _audio.Play(1);
                }
                //体がガラスだったらガラスジャンプへ
                if (this.tag == "GLASS")
                {
                    _audio.cueSheet = "Glass_SFX";
                    _audio = this.GetComponent<CriWare.CriAtomSource>();
                    _audio.Play(1);
                }
            }
            else if(keyController.JumpKeyDown() && flag_Rubber)
            {
                if(_pauseUI.GetComponent<PauseUI>().OnPause == false)
                {
                    RubberSkill();
                }
            }
            else if (!keyController.JumpKeyPressed()&&flag_Rubber)
            {
                if (_pauseUI.GetComponent<PauseUI>().OnPause == false)
                {
                    RubberSkill();
                }
            }
            if (keyController.JumpKeyUp() && flag_Rubber)
            {
                RubberSkill();
            }


        }
        else 
        { 
        timeStaySky += Time.deltaTime;
            // A hip drop clears velocity, pushes down at 1.5 times jump force and restores
            // canJump.
            if (keyController.JumpKeyDown() && timeStaySky >= HipDropTime )
            {
                hipAttacked = true;
                timeStaySky = -2;
                rb.velocity = Vector3.zero;
                rb.AddForce(Vector3.down * rb.mass * jumpPow * jumpPowerchange * 1.5f);
                if(!canJump)
                {
                    canJump = true;
                }
            }
        }
    }

    // 引数に入れた値で横移動
    private Vector3 MoveAD(bool left, Vector3 dir)
    {
        Vector3 movePos = new Vector3(0.0f, 0.0f, 0.0f);
        if (true == left)
        {
            movePos.x = -dir.z;
            movePos.z = dir.x;
        }
        else
        {
            movePos.x = dir.z;
            movePos.z = -dir.x;
        }
        return movePos;
    }

    /// <summary>
    /// Draws the ground area 1 unit below the player: radius 1.5 in red and 4 in blue, the two
    /// IronSkill radii.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position + Vector3.down * 1f, 1.5f);

        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position + Vector3.down * 1f, 4f);
    }

    /// <summary>
    /// Returns every GroundLM hit along the cast, which may be empty.
    /// </summary>
    public RaycastHit[] SphereColliderGetter(Vector3 position, float radius, float distance)
    {
        return Physics.SphereCastAll(new Ray(position, Vector3.down), radius, distance, GroundLM);
    }

    /********************************************************************************/
    /*
    /*      ★      金の技の挙動まわり     ★
    /* 
    /********************************************************************************/
    public void IronSkill()
    {
        StartCoroutine(MetalPowerGraph());
        RaycastHit[] hit = SphereColliderGetter(this.transform.position, 4f, 1f);
        RaycastHit[] innerHit = SphereColliderGetter(this.transform.position, 1.5f, 1f);
        string hitNames = "周囲のオブジェクト";

        for (int i = 0; i < innerHit.Length; i++)
        {
            
            Debug.Log("direct");
            if (innerHit[i].transform.gameObject.GetComponent<LifeResource>())
            {
                innerHit[i].transform.gameObject.GetComponent<LifeResource>().Attacked(true);
            }
        }

        for (int i = 0; i < hit.Length; i++)
        {
            if (hit[i].transform.gameObject.GetComponent<LifeResource>())
            {
                hit[i].transform.gameObject.GetComponent<LifeResource>().Attacked(false);
            }
            hitNames = hitNames + "/" + hit[i].transform.gameObject.name;
        }
        for (int i = 0; i < hit.Length; i++)
        {
            if (hit[i].transform.gameObject.GetComponent<LifeResource>()) 
            {
                hit[i].transform.gameObject.GetComponent<LifeResource>().Unlock();
            }
        }

        _audio.cueSheet = "Metal_SFX";
        _audio = this.GetComponent<CriWare.CriAtomSource>();
        _audio.Play(3);

        MetHipCT = 30;

        Debug.Log(hitNames);
    }


    /// <summary>
    /// Grows the shockwave to 4 by 4 over 0.2 seconds, then resets it to zero width and hides it.
    /// </summary>
    public IEnumerator MetalPowerGraph()
    {
        power_Metal.SetActive(true);
        power_Metal.transform.DOScale(new Vector3(4, 1, 4), 0.2f);

        yield return new WaitForSeconds(0.2f);

        power_Metal.transform.localScale = new Vector3(0, 1, 0);
        power_Metal.SetActive(false);
    }

    /********************************************************************************/
    /*
    /*      ★      ガラスの技の挙動まわり     ★
    /* 
    /********************************************************************************/

    public void GlassSkill()
    {
        flag_Glass = !flag_Glass;
        if (flag_Glass)
        {
            Broke_Glass.transform.parent = null;
            yRot = this.transform.eulerAngles.y;
            body_Glass.SetActive(false);
            eye_Glass.SetActive(false);
            Broke_Glass.SetActive(true);
            hrgb.isKinematic = false;
            Heart_collider.isTrigger = false;

            _audio.cueSheet = "Glass_SFX";
            _audio = this.GetComponent<CriWare.CriAtomSource>();
            _audio.Play(3);
        }
        else
        {
            Broke_Glass.transform.parent = transform;
            Broke_Glass.transform.localPosition = new Vector3(0, 0, 0);
            Instantiate(Particle_Glass,Heart.transform.position,Quaternion.Euler(-90,0,0));
            body_Glass.SetActive(true);
            eye_Glass.SetActive(true);
            Broke_Glass.GetComponent<GlassBodyFirstPositions>().PositionReset();
            Broke_Glass.SetActive(false);
            hrgb.isKinematic = true;
            Heart_collider.isTrigger = true;
            transform.position = Heartpos + new Vector3(0, 2, 0);
            Heart.transform.position = transform.position;
            Heart.transform.eulerAngles = new Vector3(0, 0, 0);
            transform.eulerAngles = new Vector3(0, yRot, 0);

            _audio.cueSheet = "Glass_SFX";
            _audio = this.GetComponent<CriWare.CriAtomSource>();
            _audio.Play(4);
        }
    }

    /********************************************************************************/
    /*
    /*      ★      ゴムの技の挙動まわり     ★
    /* 
    /********************************************************************************/
    public void RubberSkill()
    {

        CapsuleCollider ccl = GetComponent<CapsuleCollider>();

        // Toggles flattening. The collider is halved to match the 0.5 Y scale. Unflattening
        // launches upward at 1.5 times jump force and sets canJump false until a hip drop or the
        // landing.
        flag_Rubber = !flag_Rubber;
        if (flag_Rubber)
        {
            transform.DOScaleY(0.5f, 0.2f);
            ccl.radius = 0.6f;
            ccl.height = 1.25f;
            _audio.cueSheet = "Rubber_SFX";
            _audio = (CriWare.CriAtomSource)GetComponent("CriAtomSource");
            _audio.Play(3);
        }
        else
        {
            // Zeroing velocity first makes the launch height the same however fast the body was
            // moving.
            rb.velocity = Vector3.zero;
            rb.AddForce(Vector3.up * rb.mass * jumpPow * jumpPowerchange * 1.5f);
            transform.DOScaleY(1, 0.2f);
            ccl.radius = 1.2f;
            ccl.height = 2.5f;
            canJump = false;
            _audio.cueSheet = "Rubber_SFX";
            _audio = (CriWare.CriAtomSource)GetComponent("CriAtomSource");
            _audio.Play(6);
        }
    }
    /// <summary>
    /// The direction away from centerPosition has length 1, and only the upward part is scaled: a
    /// centre 1 unit west with upPow 2 and pow 100 gives (1,200,0). A glass body toggles its
    /// shattered state at once.
    /// </summary>
    public void KnockBack(Vector3 centerPosition, float upPow, float pow)
    {
        kbPow = (transform.position - centerPosition).normalized + Vector3.up * upPow * pow;
        kbNow = true;
        hipAttacked = false;

        if(this.gameObject.tag == "GLASS")
        {
            GlassSkill();
        }
    }
 /// <summary>
 /// Adds the push at once as an impulse with the horizontal part scaled by KBPower, and sets kbNow
 /// as KnockBack does.
 /// </summary>
 public void Debug_KnockBack(Vector3 centerPosition, float KBPower, float UPPower)
        {
        rb.AddForce((transform.position - centerPosition).normalized * KBPower + Vector3.up * UPPower, ForceMode.Impulse);
        kbNow = true;
        hipAttacked = false;
        if (this.gameObject.CompareTag("GLASS"))
        {
            GlassSkill();
        }
    }

}
