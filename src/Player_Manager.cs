/*
 * Drives the player each frame and keeps it aligned to the ground beneath it. It reads the
 * movement axes and takes its animator and special action from the material selected in
 * RingComand_Manager. It moves relative to the camera and tests for ground with five downward
 * rays. It then runs tag-specific behaviour: a METAL hip drop damages EnemyHP_Manager targets, and
 * RUBBER bounces. Here isJump means grounded and able to jump; hipAttacked is cleared whenever the
 * rays find ground.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UIElements;

public class Player_Manager : MonoBehaviour
{
    [Header("【PlayerのRigidbody】")]
    public Rigidbody rgb;
    [Header("速度")]
    public float MoveSpeed;
    [Header("ジャンプ量")]
    public float Jump;
    [Header("回転速度")]
    public float RotateSpeed;
	[Header("ゴムのバウンドするスピード（マイナスで記入）")]
    public float RUBBERBoundSpeed;
	[SerializeField]
	private LayerMask layermask;

    private Vector3 BoundDistance;

    private Vector3 BoundDistance2;

	[Header("【マテリアルごとの特別な行動】")]
    public Specialbehavior SpecialAction;
	[Header("ヒップドロップスクリプト")]
	public MetalAction MetalAction;

	private string Walking = "walk";
	// animationコンポーネントにアタッチする(animator)
	private Animator animator;

	// 動いてるのか
	private bool isWalk;

	public bool hipAttacked;

	public bool isJump;

	[SerializeField]
	private GameObject DropEffect;

	public bool canMove = true;
	
	private float InputHorizontal;
	
	private float InputVertical;

	public ScaleChange_Manager scalechange_mag;

	public KeyController keyController;

    /// <summary>
    /// Serializable so the three event arrays can be filled in the inspector.
    /// </summary>
    [System.Serializable]
    public class Specialbehavior
    {
        [Header("鉄の特殊アクション")]
        public UnityEngine.Events.UnityEvent[] ironAction;
		[Header("ゴムの特殊アクション")]
		public UnityEngine.Events.UnityEvent[] rubberAction;
		[Header("ガラスの特殊アクション")]
		public UnityEngine.Events.UnityEvent[] glassAction;
    }

    void Start()
    {
        rgb=GetComponent<Rigidbody>();
    }

    void Update()
    {
		// 入力情報
		InputHorizontal = Input.GetAxisRaw("Horizontal");
		InputVertical = Input.GetAxisRaw("Vertical");

		// The animator is looked up again on every frame from the currently selected model, so it
		// follows ring selection changes.
		animator = GetComponent<RingComand_Manager>().materialFolder[GetComponent<RingComand_Manager>().selecting].playerModel.GetComponent<Animator>();


		// アニメーション
		animator.SetBool(Walking, isWalk);
		animator.SetBool("hipDrop", hipAttacked);
		DropEffect.SetActive(hipAttacked);

		//マテリアルによる特殊アクション〇
		switch (GetComponent<RingComand_Manager>().materialFolder[GetComponent<RingComand_Manager>().selecting].tag)
		{
			// Only the first event of each array is invoked, once per frame while that material is
			// selected. An empty array logs a message and skips the call instead of throwing.
			case "METAL":
				if(SpecialAction.ironAction.Length == 0){
                Debug.Log("鉄の特殊アクションが設定されていません");break;}
                SpecialAction.ironAction[0].Invoke();
            break;

			case "RUBBER":
				if(SpecialAction.rubberAction.Length == 0){
                Debug.Log("ゴムの特殊アクションが設定されていません");break;}
                SpecialAction.rubberAction[0].Invoke();
            break;

			case "GLASS":
				if(SpecialAction.glassAction.Length == 0){
                Debug.Log("ガラスの特殊アクションが設定されていません");break;}
                SpecialAction.glassAction[0].Invoke();
            break;
		}

		// どのマテリアルでも移動するため
		if(canMove)
		{
			Move_Cont();
		}

		// Walking is decided from the WASD keys, not the axes. Input that moves the player through
		// the axes without those keys leaves isWalk false and zeroes angular velocity.
		if( ( Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.D) ))
		{	
			isWalk=true;
		}
		else{

			isWalk=false;
			rgb.angularVelocity=Vector3.zero;
		}

		Debug.Log(isJump);
        // One ray starts 0.1 below the origin, and four start 0.6 out along the world axes. Each
        // is 0.5 long, and any hit counts as grounded.
        Ray ray = new Ray(transform.position + Vector3.down * 0.1f,Vector3.down);
		Ray ray2 = new Ray(transform.position + Vector3.forward * 0.6f,Vector3.down);
		Ray ray3 = new Ray(transform.position + Vector3.forward * -0.6f,Vector3.down);
		Ray ray4 = new Ray(transform.position + Vector3.right * 0.6f,Vector3.down);
		Ray ray5 = new Ray(transform.position + Vector3.left * 0.6f,Vector3.down);
		RaycastHit hit;

		// 足元が地面に触れている間、ジャンプ可能にする
		if(Physics.Raycast(ray, out hit, 0.5f) ||Physics.Raycast(ray2, out hit, 0.5f) ||Physics.Raycast(ray3, out hit, 0.5f) ||Physics.Raycast(ray4, out hit, 0.5f) ||Physics.Raycast(ray5, out hit, 0.5f)){
			isJump=true;
            hipAttacked=false;
		}
		else{
			isJump=false;
		}

		// hit はGroundのRaycastHit型のデータ
		if(Physics.Raycast(transform.position, -transform.up, out hit, Mathf.Infinity))
			{
				// Rotates the body so its up axis matches the normal of the surface straight below
				// it along its own down direction. There is no distance limit.
				transform.rotation=Quaternion.FromToRotation(transform.up,hit.normal) *transform.rotation;
			}
		// The hip drop fires only in the air with LeftShift pressed. hipAttacked turns true only
		// if a cast hits something on layermask.
		if(gameObject.CompareTag("METAL") && !isJump && Input.GetKeyDown(KeyCode.LeftShift))
        {
            RaycastHit[] hits=Physics.BoxCastAll(transform.position,Vector3.one*1.5f,transform.up * -0.01f,Quaternion.identity,1.0f,layermask);
            for (int i = 0; i < hits.Length; i++)
			{	
                hipAttacked=true;
                if(hits[i].transform.gameObject.GetComponent<EnemyHP_Manager>() )
                {
                    Debug.Log("Drop");
                    hits[i].transform.gameObject.GetComponent<EnemyHP_Manager>().E_Damage_Cont(true);
                }
            }

			// 衝撃波
            RaycastHit[] hits2=Physics.SphereCastAll(transform.position,4.0f,Vector3.down,1.0f,layermask);
            for (int i = 0; i < hits2.Length; i++)
			{	
                hipAttacked=true;
                if(hits2[i].transform.gameObject.GetComponent<EnemyHP_Manager>() )
                {
                    Debug.Log("Shock");
                    hits2[i].transform.gameObject.GetComponent<EnemyHP_Manager>().E_Damage_Cont(false);
                }
            }

			// 一定時間動かないように
			for (int i = 0; i < hits2.Length; i++)
			{	
                hipAttacked=true;
                if(hits2[i].transform.gameObject.GetComponent<EnemyHP_Manager>() )
                {
                    Debug.Log("Shock");
                    hits2[i].transform.gameObject.GetComponent<EnemyHP_Manager>().Unlock();
                }
            }
		}

		if(gameObject.CompareTag("RUBBER"))
		{
            // BoundDistance holds the previous frame's velocity. On landing, if that downward
            // speed was below RUBBERBoundSpeed, the velocity is set back to it with y flipped and
            // halved. For example, with a limit of -5, a previous y of -12 becomes 6, and x and z
            // are kept.
            if (isJump && !scalechange_mag.flag_Rubber)
            {
                if (BoundDistance.y < RUBBERBoundSpeed)
                {
					Vector3 v = BoundDistance;
					v.y = BoundDistance.y / -2;
					rgb.velocity = v;
				}
            }
			// Stored after the check, so the next frame compares against this frame's velocity.
			BoundDistance = rgb.velocity;
		}

		// Right mouse is the same button that opens the ring; holding it restores unit scale,
		// movement, and the glass objects' inactive state.
		if(Input.GetMouseButton(1))
		{
			transform.localScale = new Vector3(1,1,1);
			canMove = true;
			GetComponent<GlassActionA>().flag_Glass =false;
			GetComponent<GlassActionA>().Broke_Glass.SetActive(false);
			GetComponent<GlassActionA>().eye_Glass.SetActive(false);
		}

	}
//---------------------------------------------------------------------------------------
	public void Move_Cont()
    {
        // Camera forward is flattened and normalized, but camera right is used as it is. Vertical
        // input moves along the ground while horizontal input follows the camera's right axis.
        var moveDirection = Vector3.Scale(Camera.main.transform.forward, new Vector3(1, 0, 1)).normalized * InputVertical + Camera.main.transform.right * InputHorizontal;

        // Horizontal velocity is replaced outright and vertical velocity is kept, so gravity and
        // jumps carry through.
        rgb.velocity = (moveDirection * MoveSpeed + new Vector3(0, rgb.velocity.y, 0));

        var rotation = Quaternion.LookRotation(moveDirection);
        rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * RotateSpeed);

        // The turn is applied only with input, so the player keeps facing its last direction when
        // stopped.
        if(moveDirection != Vector3.zero)
        {
            transform.rotation = rotation;
        }

        //---------------------
        if (Input.GetKeyDown(KeyCode.Space)  && !CompareTag("RUBBER"))
		{
			Jump_Cont();
		}
    }
	
    void OnDrawGizmos ()
    {
        Gizmos.color = Color.red;
    }

	/// <summary>
	/// Jumping requires ground contact. Clearing isJump blocks a second jump until the rays detect
	/// ground again, and the whole velocity, horizontal part included, becomes straight up.
	/// </summary>
	public void Jump_Cont()
	{
		if(isJump)
		{
			isJump=false;
			rgb.velocity = Vector3.up * Jump;
		}
	}

	public void RubberJump()
	{
		if(isJump)
		{
			isJump=false;
			rgb.velocity = Vector3.up * Jump;
		}
	}
}
