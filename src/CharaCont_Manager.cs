/*
 * Drives a player character whose behaviour depends on its tag, METAL, RUBBER or GLASS. Each
 * frame, Update picks that material's speed and jump multipliers and manages the fall effect and
 * sound levels. It then either runs Move_Cont or, while the glass is shattered, only listens for
 * the jump key that reassembles it. Move_Cont reads input, switches between the mouse and pad
 * free-look cameras, and moves the CharacterController by MoveDirection or by knockback. On
 * landing it resolves hip drops and material skills. GlassSkill and RubberSkill toggle flag_Glass
 * and flag_Rubber, and the KnockBack coroutine sets kbNow and stan; the rest of the code reads
 * these flags every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;


public class CharaCont_Manager : MonoBehaviour
{
    [System.Serializable]
    public class MatHipAtk
    {
        public string matTag;
        public UnityEvent action;
    }

    /// <summary>
    /// Velocity in units per second; it is multiplied by Time.deltaTime when passed to Move, and
    /// its y keeps accumulating gravity between frames.
    /// </summary>
    public Vector3 MoveDirection = Vector3.zero;
    /// <summary>
    /// Knockback velocity, used instead of MoveDirection while kbNow is true and decayed each frame
    /// in Move_Cont.
    /// </summary>
    public Vector3 KB = Vector3.zero;

    [Header("ゴムのジャンプ力")]
    [SerializeField] private float rubberJumpPoewr = 2f;
    [Header("重力")]
    [SerializeField] private float Gravity = 20f;
    [Header("滑り落ちる角度")]
    [SerializeField] private float slipAngle = 50f;
    /// <summary>
    /// Raw movement axes read in Move_Cont; any nonzero value marks the character as walking.
    /// </summary>
    [HideInInspector][SerializeField] private float H;
    [HideInInspector][SerializeField] private float V;
    [HideInInspector][SerializeField] private float M_H;
    [HideInInspector][SerializeField] private float M_V;
    [Header("移動速度")]
    [SerializeField] private float Speed;
    /// <summary>
    /// Set to 2 or 1 from the camera's vertical axis. It stays 0 until Move_Cont first assigns it,
    /// after the movement is scaled, so the first frame's horizontal movement is zero.
    /// </summary>
    private float cont_Speed;

    [Header("各素材別速度変更")]
    private float speedchange;
    /// <summary>
    /// Index 0 is used for METAL, 1 for RUBBER and 2 for GLASS by Update; with fewer entries, the
    /// matching tag would index out of range.
    /// </summary>
    [Material_TextName("METAL", "RUBBER", "GLASS", "追加するな")] [SerializeField] private float[] spchen;
    [Header("ジャンプ速度")]
    [SerializeField] private float jumpSpeed;
    
    [Header("各素材別ジャンプ力変更")]
    private float jumpPowerchange;
    /// <summary>
    /// Jump multipliers, indexed the same way as spchen.
    /// </summary>
    [Material_TextName("METAL","RUBBER","GLASS","追加するな")][SerializeField] private float[] jpchen;

    [Header("シーン内メインカメラ_Characont")]
    [SerializeField] private GameObject MainCamera;
    [Header("シーン内メインカメラ")]
    public GameObject cam;
    [Header("PAD用シーン内メインカメラ")]
    public GameObject cam2;
    
    /// <summary>
    /// When true, cam2 decides the movement direction and speed factor; right-stick input or
    /// joystick buttons set it, and mouse movement clears it.
    /// </summary>
    [System.NonSerialized] public bool usePad = true;
    private CinemachineFreeLook cfc1;
    private CinemachineFreeLook cfl2;

    [Header("空中にいる時間")]
    private float flyingTime;

    [Header("飛ぶこと可能")]
    public bool isFlying;

    /// <summary>
    /// Airborne time used to gate the hip drop. It is set to -2 after a hip drop, so another one
    /// needs HipDropTime plus 2 seconds in the air.
    /// </summary>
    [HideInInspector] private float timeStaySky;

    [Header("接地判定可能なレイヤー")]
    [SerializeField] private LayerMask mask;
    [Header("接地判定可能なレイヤー(傾きの影響を受けない)")]
    [SerializeField] private LayerMask GroundLM;
    [Header("ガラス破壊時のバグ防止レイヤー")]
    [SerializeField] private LayerMask Exclusion_BreakGrass_mask;

    /// <summary>
    /// Recomputed near the end of each Move_Cont, so the jump branch at the top of the next call
    /// reads the previous frame's result.
    /// </summary>
    public bool exGround;

    [Header("ジャンプ後からヒップドロップ可能までの時間")]
    public float HipDropTime;
    [Header("落下速度")]
    public float FallSpeed;
    [Header("プレイヤーの体本体")]
    [SerializeField] private GameObject Body;

    [Header("プレイヤーのハート")]
    public GameObject Heart;

    private Transform MoveHeart;
    private Vector3 Heartpos;

    [Header("初期地点")]
    public Vector3 StartPos;

    [Header("各素材アクション（変更不可）")]
    public MatHipAtk[] attacks;

    [Header("各素材アクション用プレハブ")]
    [SerializeField] private GameObject dropEffect;
    [SerializeField] private GameObject power_Metal;
    [SerializeField] private GameObject body_Glass, eye_Glass, Broke_Glass, Broke_Glass_body, Broke_Glass_eye, Particle_Glass;
    /// <summary>
    /// True while the glass body is shattered and the heart is a non-kinematic rigidbody.
    /// </summary>
    [HideInInspector] public bool flag_Glass;
    /// <summary>
    /// True while the rubber body is squashed.
    /// </summary>
    [HideInInspector] public bool flag_Rubber;
    private SkinnedMeshRenderer mesh;
    /// <summary>
    /// Yaw saved when shattering and restored on reassembly.
    /// </summary>
    private float yRot;
    /// <summary>
    /// Distance to StartObj; once it falls under 2.5, play begins and stays on.
    /// </summary>
    public float s_dir;
    private Rigidbody hrgb;
    private bool hipAttacked;
    private Animator anim;
    [HideInInspector] public Vector3 dir;
    public bool kbNow;
    /// <summary>
    /// Guards the one-time zeroing of MoveDirection when a knockback starts; cleared on landing.
    /// </summary>
    private bool kbFlying;
    private bool walking;
    public bool NoChange;
    public bool isPlaying;
    public bool isStart;
    public bool isPerform;
    /// <summary>
    /// Stun flag; while set, jumps and hip drops are refused and horizontal movement is zeroed.
    /// </summary>
    private bool stan;
    /// <summary>
    /// Countdown in Update frames. IronSkill needs it at 0 or below and resets it to 30, so a metal
    /// landing attack fires at most once per 30 frames.
    /// </summary>
    private int MetHipCT = 30;
    public GameObject StartObj;
    private Collider Heart_collider;
    [SerializeField] private KeyController keyController;
    [Header("PauseUIPrefab入れ場")]
    public GameObject _pauseUI;

    public TutrialBreak _tutorialbreak;
    public CharacterController _characont;
    [SerializeField] private GameObject ConfuseStars;
    [Header("砂ぼこりパーティクル")]
    [SerializeField] private GameObject sandParticle;
    [Header("CRIWARESuperviser")]
    public GameObject soundManeger;
    private CriOperater mainSpeaker;
    private float sendLevel = 1f;

    CriWare.CriAtomSource _audio;
    CriWare.CriAtomSource dropEffectAtom;
    CriWare.CriAtomSource staS;
    bool setDropEffect;
    RaycastHit r_hit;
    /// <summary>
    /// Caches the components that Update and the skills use every frame, places the character at
    /// StartPos and reads the starting volume.
    /// </summary>
    void Start()
    {
        hrgb = Heart.GetComponent<Rigidbody>();
        Heart_collider = Heart.GetComponent<SphereCollider>();
        cfc1 = cam.GetComponent<CinemachineFreeLook>();
        cfl2 = cam.GetComponent<CinemachineFreeLook>();
        anim = GetComponent<Animator>();

        transform.position = StartPos;
        mesh = Body.GetComponent<SkinnedMeshRenderer>();

        //音量変更の記入
        mainSpeaker = soundManeger.GetComponent<CriOperater>();
        sendLevel = mainSpeaker.mainVolumeControll();
        _audio = (CriWare.CriAtomSource)GetComponent("CriAtomSource");

        dropEffectAtom = dropEffect.GetComponent<CriWare.CriAtomSource>();
        staS = ConfuseStars.GetComponent<CriWare.CriAtomSource>();
    }

    void Update()
    {
        // Shattered glass or squashed rubber cancels any pending hip drop.
        if(flag_Glass || flag_Rubber)
            hipAttacked = false;

        dropEffectAtom.SetBusSendLevel(0, sendLevel);

        //ゴムの天井の障害物判定
        setDropEffect = hipAttacked || MoveDirection.y * -1 > FallSpeed;
        // While squashed, a radius 1 sphere cast up to 1 unit above the body sets NoChange, which
        // blocks unsquashing under a ceiling.
        if(gameObject.CompareTag("RUBBER") && flag_Rubber) {
            RaycastHit ceilingHit;
            if(Physics.SphereCast(Body.transform.position,1f,Vector3.up,out ceilingHit,1f,GroundLM)) {
                NoChange = true;
                
            }
            else {
                NoChange = false;
            }
        }

        // While shattered, anything within 2 units above the heart sets NoChange, which blocks
        // reassembly there.
        if(gameObject.CompareTag("GLASS") && flag_Glass) {
            Debug.DrawRay(Heart.transform.position,Vector3.up*2,Color.yellow,0.1f);
            RaycastHit glassHit;
            if ( Physics.Raycast( Heart.transform.position,Vector3.up, out glassHit, 2f ,Exclusion_BreakGrass_mask) ){
                NoChange = true;
            }
            else {
                NoChange = false;
            }
        }

        // While shattered and falling fast, neither branch runs, so the effect keeps its previous
        // state.
        if(!setDropEffect) {
            dropEffectAtom.Pause(true);
            dropEffect.SetActive(setDropEffect);
        }
        else if(!flag_Glass) {
            dropEffectAtom.Pause(false);
            dropEffect.SetActive(setDropEffect);
        }

        // In the shattered state Move_Cont is skipped; only a jump press, outside pause and with
        // headroom, reassembles.
        if(flag_Glass) {
             if(keyController.JumpKeyDown() && !NoChange && !_pauseUI.GetComponent<PauseUI>().OnPause)
                 GlassSkill();
        }
        else if(isStart && !isPerform){
            Move_Cont();
        }

        if(isPerform) {
            Heart.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }

        //素材変更
        s_dir = Vector3.Distance(transform.position, StartObj.transform.position);
        if (s_dir < 2.5)
        {
            isPlaying = true;
        }
        if (isPlaying)
        {
            isStart = true;
        }


        // A tag matching none of the three leaves the previous multipliers and heart visibility
        // unchanged.
        if (gameObject.CompareTag("METAL")) {
            speedchange = spchen[0];
            jumpPowerchange = jpchen[0];
            Heart.SetActive(false);

        }

        if(gameObject.CompareTag("RUBBER")) {
            // Squashed rubber moves at half speed; spchen[1] = 4 gives 2.
            if(flag_Rubber)
                speedchange = spchen[1]/2;
            else
                speedchange = spchen[1];
            jumpPowerchange = jpchen[1];
            Heart.SetActive(false);
        }

       if(gameObject.CompareTag("GLASS")) {
            speedchange = spchen[2];
            jumpPowerchange = jpchen[2];
            Heart.SetActive(true);
        }

        // GlassSkill uses Heartpos as the reassembly point. A call earlier in this Update sees the
        // previous frame's heart position.
        MoveHeart = Heart.transform;
        Heartpos = MoveHeart.position;

        // Counts down every frame, including frames without movement.
        if(MetHipCT > 0)
            MetHipCT--;

        //音量調整
        sendLevel = mainSpeaker.mainVolumeControll();
        _audio.SetBusSendLevel(0, sendLevel);        
    }

    //移動系
    public void Move_Cont()
    {
        // Runs from Update only when not shattered, started and not performing; H and V also drive
        // walking and the sand effect below.
        H = Input.GetAxis("Horizontal");
        V = Input.GetAxis("Vertical");
        float RSLR = Input.GetAxis("RStickLR");
        float RSUD = Input.GetAxis("RStickUpDown");
        float MouseX = Input.GetAxis("Mouse X");
        float MouseY = Input.GetAxis("Mouse Y");
        // Right-stick deflection of 0.01 or more raises cam2's priority; a 0.1 mouse movement then
        // restores cam. If both happen in one frame, the mouse check runs second and wins.
        if (RSLR <= -0.01 || RSLR >= 0.01 || RSUD <= -0.01 || RSUD >= 0.01)
        {
            if (!usePad)
            {
                usePad = true;
                cam2.GetComponent<CinemachineFreeLook>().Priority = 10;
                cam.GetComponent<CinemachineFreeLook>().Priority = 1;
            }
        }
        if (MouseX <= -0.1 || MouseX >= 0.1 || MouseY <= -0.1 || MouseY >= 0.1)
        {
            if (usePad)
            {
                usePad = false;
                cam2.GetComponent<CinemachineFreeLook>().Priority = 1;
                cam.GetComponent<CinemachineFreeLook>().Priority = 10;
            }
        }

        // Any press of joystick buttons 0 through 13 also switches to the pad camera.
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
            dir = transform.position - cam2.transform.position;
        }
        else
        {
            dir = transform.position - cam.transform.position;
        }


            

        // Within 4 units of the active camera, a non-glass body's alpha drops by 200/255 (about
        // 0.784), so 1 becomes about 0.216. It returns beyond 4 units only when alpha is 0.4 or
        // less, so neither change repeats every frame.
        if(dir.magnitude <= 4f && mesh.material.color.a >= 0.9 && !gameObject.CompareTag("GLASS"))
            mesh.material.color = mesh.material.color - new Color32(0,0,0,200);
        if(dir.magnitude > 4f && mesh.material.color.a <= 0.4 && !gameObject.CompareTag("GLASS"))
            mesh.material.color = mesh.material.color + new Color32(0,0,0,200);

        walking = false;

        // Camera forward and right map the sticks to world x and z; y is left alone so vertical
        // motion carries over.
        Vector3 kiten = MainCamera.transform.TransformDirection(Vector3.forward);

        Vector3 yoko = MainCamera.transform.TransformDirection(Vector3.right);

        MoveDirection.x = Input.GetAxis("Horizontal") * yoko.x
        + Input.GetAxis("Vertical") * kiten.x;
        MoveDirection.z = Input.GetAxis("Horizontal") * yoko.z
        + Input.GetAxis("Vertical") * kiten.z;



        // With Speed 5, cont_Speed 2 and speedchange 1.5, a full stick gives 15 units per second.
        MoveDirection.x *= Speed * cont_Speed * speedchange;
        MoveDirection.z *= Speed * cont_Speed * speedchange;

        // Both cameras' vertical axis is clamped to 0.9 before it is compared with 0.85 below.
        if (cam.GetComponent<CinemachineFreeLook>().m_YAxis.Value > 0.9)
        {
            cam.GetComponent<CinemachineFreeLook>().m_YAxis.Value = 0.9f;
        }
        if (cam2.GetComponent<CinemachineFreeLook>().m_YAxis.Value > 0.9)
        {
            cam2.GetComponent<CinemachineFreeLook>().m_YAxis.Value = 0.9f;
        }

        if (usePad)  //パッドを使ったことあるときだけ反映させる
        {
            if (cam2.GetComponent<CinemachineFreeLook>().m_YAxis.Value > 0.85)
            {
                cont_Speed = 2f;
            }
            else
            {
                cont_Speed = 1f;
            }
        }
        else
        {
            if (cam.GetComponent<CinemachineFreeLook>().m_YAxis.Value > 0.85)
            {
                cont_Speed = 2f;
            }
            else
            {
                cont_Speed = 1f;
            }
        }

        if (exGround)
        {
            isFlying = false;

            // A jump from the ground sets only the vertical velocity, so horizontal input still
            // applies.
            if (keyController.JumpKeyDown() && !stan && !NoChange && !_pauseUI.GetComponent<PauseUI>().OnPause)
            {
                MoveDirection.y = jumpSpeed *jumpPowerchange;


                flyingTime = 0;
            }
        }
        else
        {
            flyingTime += Time.deltaTime;
            if (keyController.JumpKeyDown() && !stan && !NoChange && !_pauseUI.GetComponent<PauseUI>().OnPause)
            {
                // A second press within 0.1 s of leaving the ground toggles isFlying; a later
                // press only restarts the timer.
                if (flyingTime < 0.1)
                {
                    isFlying = !isFlying;
                }
                else
                {
                    flyingTime = 0;
                }
            }
            Ray ceilingRay = new Ray(transform.position, transform.up);
            RaycastHit ceilingHit;

            // A radius 1 sphere cast 0.3 units upward, on all layers, forces the vertical speed to
            // -10 so the character stops rising into a ceiling.
            if (Physics.SphereCast(transform.position, 1.0f, ceilingRay.direction, out ceilingHit, 0.3f))
            {
                Debug.Log("天井");
                MoveDirection.y = -10;
            }

        }


        if (H != 0 || V != 0)
        {
            walking = true;
        }
        else
        {
            sandParticle.SetActive(false);
        }//移動してない時

        if (stan)
        {
            MoveDirection.x = 0;
            MoveDirection.z = 0;
        }

        // The character turns only when a horizontal component reaches 5, so small inputs move it
        // without rotating it.
        if (Mathf.Abs(MoveDirection.x) >= 5 || Mathf.Abs(MoveDirection.z) >= 5)
        {
            if (!_pauseUI.GetComponent<PauseUI>().OnPause)
            {
                transform.rotation = Quaternion.LookRotation(new Vector3(MoveDirection.x, 0, MoveDirection.z));
            }
        }

        MoveDirection.y -= Gravity * Time.deltaTime;



        // During knockback, KB is divided by 1.05 each frame, and its y drops by a thirteenth of
        // its magnitude. KB (10,0,0) becomes about (9.52,-0.73,0) on the next frame.
        if (!kbNow)
        {
            _characont.Move(MoveDirection * Time.deltaTime);
        }
        else
        {
            _characont.Move(KB * Time.deltaTime);
            KB /= 1.05f;
            KB.y -= KB.magnitude/13f;
        }


        anim.SetBool("walk", walking);
        anim.SetBool("hipDrop", hipAttacked);

        // The first frame of a knockback clears MoveDirection once, so earlier velocity doesn't
        // resume afterwards.
        if (kbNow && !kbFlying)
        {
            MoveDirection = Vector3.zero;
            kbFlying = true;
        }

        // Ground test: a 0.9 radius sphere swept 1.5 units down on GroundLM; any hit whose
        // collider isn't a trigger counts as ground.
        var groundHits = SphereColliderGetter(transform.position, 0.9f, 1.5f);

        exGround = false;
        for (int i = 0; i < groundHits.Length; i++)
        {
            if (groundHits[i].collider != null && !groundHits[i].collider.transform.GetComponent<Collider>().isTrigger)
            {
                exGround = true;
            }
        }



            if (exGround)
        {
            kbFlying = false;

            timeStaySky = 0;

            Ray ray = new Ray(transform.position, -transform.up);
            RaycastHit hit;

            // Sand particles show only while moving over ground whose collider is on layer 14,
            // within 10 units below.
            if(H != 0 || V != 0) {
                if (Physics.Raycast(ray.origin, ray.direction, out hit, 10.0f)) {
                    if (hit.collider.gameObject.layer == 14) {
                        sandParticle.SetActive(true);
                    }
                }
            } else {
                sandParticle.SetActive(false);
            }

            if (Physics.Raycast(ray.origin, ray.direction, out hit, 10.0f))
            {
                float angleOfGround = Vector3.Angle(Vector3.up, hit.normal);

                if (angleOfGround >= slipAngle)
                {
                    transform.position += new Vector3(0f,-0.5f,0f);
                }
            }

            
            // Clamps the accumulated fall speed while grounded, so it can't grow without bound
            // when standing.
            if (MoveDirection.y <= -Gravity)
            {
                MoveDirection.y = -Gravity;

            }

            // A hip-drop landing runs the first attacks entry matching this tag and then clears
            // the hip drop.
            if (hipAttacked)
            {
                for(int i = 0; i < attacks.Length;++i) {
                    if( gameObject.tag == attacks[i].matTag) {
                        attacks[i].action.Invoke();
                        break;
                    }
                }
                hipAttacked = false;
            }
            else if (setDropEffect && !flag_Rubber && !flag_Glass && !_pauseUI.GetComponent<PauseUI>().OnPause)
            {
                if (gameObject.CompareTag("METAL") && MetHipCT <= 0)
                {
                    IronSkill();
                }
                if (gameObject.CompareTag("RUBBER") && !NoChange)
                {
                    RubberSkill();
                }

                if (gameObject.CompareTag("GLASS") && !NoChange)
                {
                    GlassSkill();
                }

            }
            else if (keyController.JumpKeyDown() && !flag_Rubber && !stan)
            {
                if (!_pauseUI.GetComponent<PauseUI>().OnPause)
                {
                    MoveDirection = Vector3.up * jumpSpeed * jumpPowerchange;
                    if (gameObject.CompareTag("METAL"))
                    {
                        _audio.cueSheet = "Metal_SFX";
                        _audio = GetComponent<CriWare.CriAtomSource>();
                        _audio.Play(1);
                    }

                    if (gameObject.CompareTag("RUBBER"))
                    {
                        _audio.cueSheet = "Rubber_SFX";
                        _audio = GetComponent<CriWare.CriAtomSource>();
                        _audio.Play(1);
                    }

                    if (gameObject.CompareTag("GLASS"))
                    {
                        _audio.cueSheet = "Glass_SFX";
                        _audio = GetComponent<CriWare.CriAtomSource>();
                        _audio.Play(1);
                    }
                }

            }
            else if (keyController.JumpKeyDown() && flag_Rubber && !NoChange)
            {
                if (!_pauseUI.GetComponent<PauseUI>().OnPause)
                {
                    RubberSkill();
                }

            }
            else if (!keyController.JumpKeyPressed() && flag_Rubber && !NoChange && !_pauseUI.GetComponent<PauseUI>().OnPause)
            {

                RubberSkill();
            }
            
            // These two checks run after the branches above in the same frame. A fast landing with
            // jump not held therefore squashes at 532 and releases at 587 at once, which makes a
            // bounce; staying squashed needs jump held.
            if (keyController.JumpKeyUp() && flag_Rubber && !NoChange)
            {
                RubberSkill();
            }
            if(!NoChange && flag_Rubber && !keyController.JumpKeyPressed()) {
                RubberSkill();
            }
        }
        else 
        {
            timeStaySky += Time.deltaTime;
            sandParticle.SetActive(false);

            // A hip drop needs HipDropTime in the air. It fires straight down at 1.5 times the
            // jump speed, so jumpSpeed 10 with multiplier 1 gives -15.
            if (keyController.JumpKeyDown() || keyController.HipDropKeyDown()) 
            {
                if (!stan && !_pauseUI.GetComponent<PauseUI>().OnPause && timeStaySky >= HipDropTime)
                {

                    hipAttacked = true;
                    timeStaySky = -2;
                    MoveDirection = Vector3.zero;
                    MoveDirection = Vector3.down * jumpSpeed * jumpPowerchange * 1.5f;

                }
            }
        }

    }
    //たぶん接地判定たち
    private void OnDrawGizmos()
    {
        // Draws a radius 1.1 sphere 1 unit above the pivot in the editor; this shape differs from
        // the sweep in SphereColliderGetter.
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position + Vector3.up * 1, 1.1f);
    }

    public RaycastHit[] SphereColliderGetter(Vector3 position, float radius,float distance)
    {
        // Sweeps downward only and returns every GroundLM hit in the sweep, not just the nearest.
        return Physics.SphereCastAll(new Ray(position, Vector3.down), radius, distance, GroundLM);
    }

    /// <summary>
    /// Targets found by the narrow cast get Attacked(true); targets in the 4-unit cast get
    /// Attacked(false) and then Unlock. A target in both casts receives both calls, true first. The
    /// method ends by playing the slam cue and restarting the 30-frame cooldown.
    /// </summary>
    public void IronSkill()
    {
        StartCoroutine(MetalPowerGraph());
        var hitColliders = SphereColliderGetter(transform.position, 4f, 1f);
        var directHits = SphereColliderGetter(transform.position, 0.9f, 1.5f);

        for (int i = 0; i < directHits.Length; i++)
        {
            Debug.Log("direct");
            if (directHits[i].transform.gameObject.GetComponent<LifeResource>())
            {
                directHits[i].transform.gameObject.GetComponent<LifeResource>().Attacked(true);
            }
        }
        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (hitColliders[i].transform.gameObject.GetComponent<LifeResource>())
            {
                hitColliders[i].transform.gameObject.GetComponent<LifeResource>().Attacked(false);
            }
        }

        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (hitColliders[i].transform.gameObject.GetComponent<LifeResource>())
            {
                hitColliders[i].transform.gameObject.GetComponent<LifeResource>().Unlock();
            }
        }


        _audio.cueSheet = "Metal_SFX";
        _audio = GetComponent<CriWare.CriAtomSource>();
        _audio.Play(3);

        MetHipCT = 30;
    }

    public IEnumerator MetalPowerGraph()
    {
        power_Metal.SetActive(true);

        // The ring grows to 4 on x and z over 0.2 s, then is reset to zero width and hidden so the
        // next slam starts small.
        power_Metal.transform.DOScale(new Vector3(4, 1, 4), 0.2f);
        yield return new WaitForSeconds(0.2f);
        power_Metal.transform.localScale = new Vector3(0, 1, 0);
        power_Metal.SetActive(false);
    }

    public void GlassSkill()
    {
        // Each call flips the state, so calls must alternate between shattering and reassembling.
        flag_Glass = !flag_Glass;

        if (flag_Glass)
        {
            RaycastHit r_hit;
            // Unparenting lets the broken pieces stay in the world while the heart rolls on its
            // own.
            Broke_Glass.transform.parent = null;
            yRot = transform.eulerAngles.y;
            body_Glass.SetActive(false);
            eye_Glass.SetActive(false);
            Broke_Glass.SetActive(true);
            Debug.DrawRay(Heart.transform.position, Vector3.down * 50, Color.black, 0.1f);
            if (Physics.Raycast(Heart.transform.position, Vector3.down, out r_hit, 50f,Exclusion_BreakGrass_mask))
            {
                // When ground lies within 50 units below, the heart starts midway between the
                // broken eye and body pieces.
                Heart.transform.position = Vector3.Lerp(Broke_Glass_eye.transform.position, Broke_Glass_body.transform.position, 0.5f);
            }
            hrgb.isKinematic = false;
            Heart_collider.isTrigger = false;


            _audio.cueSheet = "Glass_SFX";
            _audio = GetComponent<CriWare.CriAtomSource>();
            _audio.Play(3);
        }
        else
        {
            // Reassembly gives a small upward velocity and puts the pieces back under this object
            // at the origin.
            MoveDirection.y = 9.81f;

            Broke_Glass.transform.parent = this.transform;
            Broke_Glass.transform.localPosition = new Vector3(0, 0, 0);

            Instantiate(Particle_Glass, Heartpos, Quaternion.Euler(-90, 0, 0));
            body_Glass.SetActive(true);
            eye_Glass.SetActive(true);
            Broke_Glass.GetComponent<GlassBodyFirstPositions>().PositionReset();
            Broke_Glass.SetActive(false);
            hrgb.isKinematic = true;
            Heart_collider.isTrigger = true;


            Vector3 new_Pos = new Vector3(0, 0, 0);
            Ray ray = new Ray(Heartpos, -transform.up);
            RaycastHit hit;

            // If ground lies within 10 units below the heart, the body reappears 2 units above it;
            // otherwise it appears at the heart's position.
            if (Physics.Raycast(ray.origin, ray.direction, out hit, 10.0f))
            {
                new_Pos = new Vector3(0, 2, 0);
            }



            transform.position = Heartpos + new_Pos;

            Heart.transform.position = transform.position;
            Heart.transform.eulerAngles = new Vector3(0, 0, 0);

            transform.eulerAngles = new Vector3(0, yRot, 0);
            _audio.cueSheet = "Glass_SFX";
            _audio = GetComponent<CriWare.CriAtomSource>();
            _audio.Play(4);
        }



    }

    public void RubberSkill()
    {
        // Each call flips the state: squashing halves the height over 0.2 s, and releasing
        // launches upward.
        flag_Rubber = !flag_Rubber;

        if (flag_Rubber)
        {
            transform.DOScaleY(0.5f, 0.2f);
            _characont.radius = 0.9f;
            _audio.cueSheet = "Rubber_SFX";
            _audio= (CriWare.CriAtomSource)GetComponent("CriAtomSource");
            _audio.Play(3);
        }
        else
        {
            // With jumpSpeed 10, jumpPowerchange 1 and rubberJumpPoewr 2, the release launches at
            // 20.
            MoveDirection = Vector3.up * jumpSpeed * jumpPowerchange * rubberJumpPoewr;
            transform.DOScaleY(1f, 0.2f);
            _characont.radius = 0.9f;
            _characont.height = 2.6f;
            _audio.cueSheet = "Rubber_SFX";
            _audio = (CriWare.CriAtomSource)GetComponent("CriAtomSource");
            _audio.Play(6);
        }

    }

    public void Debug_KnockBack(Vector3 centerPosition, float KBPower, float UPPower)
    {
        // Pushes away from centerPosition horizontally at KBPower, with a fixed upward component
        // of 2.5, and breaks out of the glass state.
        MoveDirection = (transform.position - centerPosition).normalized * KBPower;
        MoveDirection.y = 2.5f;

        kbNow = true;

        hipAttacked = false;
        if (flag_Glass)
        {
            GlassSkill();
        }
    }
    /// <summary>
    /// ノックバックの関数
    /// </summary>
    /// <param name="knockBackVec">飛ばす方向</param>
    /// <param name="KBPower">飛ばす強さ</param>
    /// <param name="knockBackTime">飛んでいる時間</param>
    /// <param name="stunTime">ノックバック終了後、どれくらい移動できなくなるか</param>
    public IEnumerator KnockBack(Vector3 knockBackVec, float KBPower, float knockBackTime, float stunTime)
    {
            // Does nothing while already stunned. Otherwise it first ends the glass or rubber
            // state, so the knockback applies to the normal body.
            if (!stan)
            {
                _audio.cueSheet = "MATEL_SFX";
                _audio = GetComponent<CriWare.CriAtomSource>();
                _audio.Play(5);

                if (flag_Glass)
                {
                    GlassSkill();
                }
                if (flag_Rubber)
                {
                    RubberSkill();
                }

                KB = knockBackVec * KBPower;
                // Yields once before kbNow is set, so the knockback starts on a later frame.
                yield return new WaitForSeconds(0f);
                kbNow = true;
                // A stunTime of 0 skips the stun: (1,0,0), 10, 0.5, 1 flies 0.5 s and then stuns 1
                // s, while stunTime 0 only flies.
                if (stunTime != 0)
                {
                    stan = true;
                }
                yield return new WaitForSeconds(knockBackTime);
                if (stunTime != 0)
                {
                    ConfuseStars.SetActive(true);
                    staS.Pause(false);
                }
                KB = Vector3.zero;
                kbNow = false;

                if (stunTime != 0)
                {
                    yield return new WaitForSeconds(stunTime);
                    stan = false;
                    staS.Pause(true);
                    ConfuseStars.SetActive(false);
                }
            }
    }

}
