/*
 * Drives a networked enemy. Init sets up the navigation agent, animator, inventory, weapons and
 * health, and picks from the network role whether this copy runs the AI (typeNetwork 0) or only
 * follows the position and rotation streamed by the master (typeNetwork 1). Each Update re-checks
 * that role, attaches a health bar, checks and searches for a target, calls Dead once health runs
 * out, and passes control to the overridable Think. Damage, death and animator changes go through
 * wrappers that either apply locally or broadcast by RPC, so all clients stay in step. A dead
 * enemy that is re-enabled is replaced by a loot bag carrying its items.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Calls made on the weapons attached to an enemy; AttackSetting passes each one on to all of its
/// weapons.
/// </summary>
public interface IEnemyWeapon{
	void StartAnimationAttack();
	void EndAnimationAttack();
	void StartAnimation();
	void Shoot();
	void StartWeapon(Enemy enemy);
}

public class Enemy : Photon.MonoBehaviour,IHealth,IDamage{	

	/// <summary>
	/// Groups an enemy's weapon objects with the distance window in which they may be used.
	/// </summary>
	[System.Serializable]
	public class AttackSetting{
		public GameObject[] weaponsGO;
		public IEnemyWeapon[] weapons;
		public Count distanceAttack;

		public AttackSetting(Enemy enemy, GameObject[] weaponsGO,Count distanceAttack){
			this.weaponsGO = weaponsGO;	
			InitWeapon(enemy);
			this.distanceAttack = distanceAttack;
		}
		/// <summary>
		/// Rebuilds the weapons array on every call and needs every GameObject to carry an
		/// IEnemyWeapon component; each weapon is told its owning enemy through StartWeapon.
		/// </summary>
		public void InitWeapon(Enemy enemy){
			weapons = new IEnemyWeapon[weaponsGO.Length];
			for(int i = 0;i < weaponsGO.Length;i++){
				weapons[i] = weaponsGO[i].GetComponent<IEnemyWeapon>();
				weapons[i].StartWeapon(enemy);
			}
		}
		public void StartAnimationAttack(){
			// Before InitWeapon has run, weapons is null and these calls do nothing.
			if(weapons == null)return;
			foreach(IEnemyWeapon weapon in weapons)weapon.StartAnimationAttack();
		}
		public void EndAnimationAttack(){
			if(weapons == null)return;
			foreach(IEnemyWeapon weapon in weapons){
				// Null entries are skipped here.
				if(weapon != null)weapon.EndAnimationAttack();
			}
		}
		public void StartAnimation(){
			if(weapons == null)return;
			foreach(IEnemyWeapon weapon in weapons)weapon.StartAnimation();
		}
		public void Shoot(){
			if(weapons == null)return;
			foreach(IEnemyWeapon weapon in weapons)weapon.Shoot();
		}
		/// <summary>
		/// Both bounds are inclusive: with min 2 and max 5, a magn of 5 returns true and 5.1
		/// returns false.
		/// </summary>
		public bool MayAttack (float magn){
			if(magn >= distanceAttack.min && magn <= distanceAttack.max)return true;		
			return false;
		}
		public void SetActive(bool value){
			if(weapons == null)return;
			// Toggles the GameObjects, not the components, but only once InitWeapon has filled
			// weapons.
			foreach(GameObject weapon in weaponsGO)weapon.SetActive(value);
		}
		public bool onAttacked{
			get{
				if(weapons == null)return false;
				// Only the first weapon object is read, through its EnemyRangeWeapon component.
				return weaponsGO[0].GetComponent<EnemyRangeWeapon>().onAttacked;
			}
		}
	}


	/// <summary>
	/// An attack described by a distance window, a particle object, a sound and a damage range that
	/// defaults to 5 to 10.
	/// </summary>
	[System.Serializable]
	public class ParticleSettingAttack{
		public Count distanceAttack;
		public GameObject particle;
		public AudioMix audio;
		public Count damage = new Count(5,10);

		public void AudioPlay(){
			Core.sound.PlayOneShot(audio);
		}
		public bool MayAttack (float magn){
			if(magn >= distanceAttack.min && magn <= distanceAttack.max)return true;
			return false;
		}
	}
	
	#region IHealth - implementation
	
	/// <summary>
	/// Base value from the inspector; Init multiplies it by the room's player count.
	/// </summary>
	[SerializeField]
	private float _maxHealth = 100;
	[HideInInspector]
	private float _health;
	[SerializeField]
	private	bool _individualHP;

	public float health {
		get{return _health;}
		set{_health = value;}
	}
	public float maxHealth {
		get{return _maxHealth;}
		set{_maxHealth = value;}
	}
	public bool individualHP {
		get{return _individualHP;}
		set{_individualHP = value;}
	}

	#endregion

	[HideInInspector]
	public Transform _transform{
		get{return transform;}
	}

	/// <summary>
	/// 0 means this copy runs the AI and the nav agent; 1 means the agent is disabled and the
	/// transform follows the streamed values. Init and InitNetwork set it.
	/// </summary>
	public int typeNetwork;

	public Transform target; 

	public float radiusFindTarget = 10;
	public float radiusExitTarget = 15;	
	public int _typeAttack;

	/// <summary>
	/// Reward passed to the killer's Killed; Init replaces it with maxHealth / 5.
	/// </summary>
	int score = 200;
	Color aimColor;
	Color colorOutline;

	[HideInInspector]public NavMeshAgent agent;
	[HideInInspector]public ProceduralRoom curentRoom;
	[HideInInspector]protected HealthBar hpBar;
	[HideInInspector]public ObjectInventory inventory;

	public float speedMove = 1;
	public float speedRot = 2;

	public bool die;

	[HideInInspector]public Animator anim;	
	public AttackSetting defoltWeapon;

	public Transform rayPoint;
	
	public AudioMix death;
	public AudioMix hurt;
	
	public virtual void Start () {
		Init();
    }

	bool init;
	/// <summary>
	/// The init flag lets both Start and OnEnable call this while the body runs only once.
	/// </summary>
	public void Init(){
        if (init) return;
        init = true;
        agent = GetComponent<NavMeshAgent>();
		anim = GetComponent<Animator>();
		anim.SetFloat("SpeedMove",speedMove);

		inventory = GetComponent<ObjectInventory>();
		inventory.visible = false;
		inventory.use = true;

		defoltWeapon.InitWeapon(this);

		// The score is taken before the player multiplier below. With maxHealth 100 and 3 players,
		// the score is 20 and health starts at 300.
		score = (int)(maxHealth/5);

		maxHealth *= PhotonNetwork.offlineMode ? 1 : PhotonNetwork.room.PlayerCount;
		health = maxHealth;

		agent.speed = speedMove;
		// Places the agent on the navmesh at the current transform position.
		agent.Warp(transform.position);

		aimColor = Core.gameManager.red;
		colorOutline = Core.gameManager.blue;

		// The master, or any offline game, owns the AI and gives each enemy a random starting
		// facing.
		if(PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient){
			typeNetwork = 0;
			transform.Rotate(Vector3.up,UnityEngine.Random.Range(0,360));
		}else{
			typeNetwork = 1;//NPS script dissabled
			agent.enabled = false;
		}
	}
	/// <summary>
	/// Runs every frame so the role follows changes of master client. A client that becomes master
	/// re-enables its agent and takes over the AI.
	/// </summary>
	public void InitNetwork(){
		if(PhotonNetwork.offlineMode)return;

		if(PhotonNetwork.isMasterClient && typeNetwork == 1){
			typeNetwork = 0;
			agent.enabled = true;
		}
		if(!PhotonNetwork.isMasterClient && typeNetwork == 0){
			typeNetwork = 1;//NPS script dissabled
			agent.enabled = false;
		}
	}
	public void InitHpBar(){		
		if(Core.hud == null)return;
		// The bar is added once, only while alive, with its height taken from the agent.
		if(hpBar == null && !die) hpBar = Core.hud.otherHealthBar.AddBar(inventory.nameShow,this,agent.height,Core.hud.red);
	}
	public void ShowBar(){		
		Core.hud.otherHealthBar.ShowBar(hpBar);
	}

	public void Update () {			
		InitNetwork();
        InitHpBar();

        if (Core.player !=null){            
            var outline = GetComponent<Outline>();
            // The outline shows only while the local player's targetNPS is this enemy.
            outline.enabled = Core.player.targetNPS == transform;
            if (outline.enabled) outline.OutlineColor = aimColor;
        }
        if (typeNetwork == 0){
			// Drops a target whose Player health has reached zero; the target must carry a Player
			// component.
			if(target != null)if(target.GetComponent<Player>().health <= 0)target = null;

			if(target == null){
				FolowingTarget(false);
				AnimSetBool("Walk",false);
				FindTarget(radiusFindTarget);
			}
			// In a room the search repeats every frame, so a nearer player inside the radius can
			// take over the target.
			if(target != null && PhotonNetwork.inRoom)FindTarget(radiusFindTarget);

			// Death is also caught here, which covers health lowered by the network stream rather
			// than by DamageMessage.
			if(health <= 0 && !die)Dead();						
			if(!die && target != null){
				if(LookAtTarget){
					Rotation(target.position - transform.position,speedRot);
				}
				Think();
			}
		}
		
		if(typeNetwork == 1){//NPS script dissabled
			Vector3 correct;
			// A gap larger than sendRateOnSerialize * speedMove snaps straight to the streamed
			// position. With a rate of 10 and speedMove 1, a gap of 12 units snaps and 3 units is
			// lerped.
			if((correctPos-transform.position).magnitude > PhotonNetwork.sendRateOnSerialize * speedMove)correct = correctPos;
			else correct = Vector3.Lerp(transform.position,correctPos,Time.deltaTime * PhotonNetwork.sendRateOnSerialize);
			transform.position = correct;
			transform.rotation = Quaternion.Slerp(transform.rotation,correctRot,Time.deltaTime * PhotonNetwork.sendRateOnSerialize);
		}
							
	}
	[System.NonSerialized]
	public float lastUpdateTime;
    protected bool LookAtTarget = true;
	
	/// <summary>
	/// Hook for subclasses; it runs only on the AI-owning copy, while alive and with a target.
	/// </summary>
	virtual public void Think(){}
	
	/// <summary>
	/// Turns the enemy into a lootable corpse. It stops the agent and animations, makes the
	/// collider a trigger and the body kinematic, moves it to layer 2, opens the inventory, leaves
	/// the room list, clears the player's aim and adds the corpse to the target player's
	/// nearObjects.
	/// </summary>
	virtual public void Dead(){
		Core.sound.PlayOneShot(death);
		die = true;		
		Core.hud.otherHealthBar.RemoveBar(hpBar);

		if(agent.enabled){
			agent.isStopped = true;
			agent.enabled = false;
		}
			
		AnimSetBool("Walk",false);
		AnimSetInt("Attack_type",0);
		AnimSetTrigget("Dead");
		if(anim.layerCount > 1)anim.SetLayerWeight(1,0);

		GetComponent<CapsuleCollider>().isTrigger = true;
		GetComponent<Rigidbody>().isKinematic = true;		
		gameObject.layer = 2;//ignore raycast
		
		inventory.visible = true;
		inventory.use = false;

		if(curentRoom != null)curentRoom.enemyOnRoom.Remove(transform);
		tag = "Case";

		if(Core.player != null){
			if(Core.player.targetNPS == transform){
				Core.player.targetNPS = null;
			}
		}
		if(target != null){
			Player targetPlayer = target.GetComponent<Player>();
			if(targetPlayer)targetPlayer.nearObjects.Add(gameObject);
		}

		EndAnimationAttack();

		GetComponent<Outline>().OutlineColor = colorOutline;
		// Other clients run Dead through _dead, whose die check keeps each copy from dying twice.
		if(PhotonNetwork.isMasterClient && !PhotonNetwork.offlineMode)photonView.RPC("_dead",PhotonTargets.Others);
	}

	/// <summary>
	/// Health drops by the damage truncated to an int, so 7.9 removes 7. Kill credit goes only to
	/// the call that first takes health to zero.
	/// </summary>
	public void DamageMessage(float damage, IDamage killer){
		Core.sound.PlayOneShot(hurt);
		health -= (int)damage;

		if(health <= 0 && !die){
            Dead();
            if (killer != null) killer.Killed(score);
		}

		if(typeNetwork == 1){
			// A follower copy forwards the raw damage to the master, which applies it again with
			// no killer. The follower's own health is then overwritten by the master's stream.
			photonView.RPC("_DamageMessage",PhotonTargets.MasterClient,damage);
			return;
		}else{
			// The AI owner shows the damage number on its own bar and on other clients through
			// _showDamage.
			if(!PhotonNetwork.offlineMode)photonView.RPC("_showDamage",PhotonTargets.Others,(int)damage);
			if(hpBar != null)hpBar.ShowDamage((int)damage);
		}
			
		// Being hit wakes an idle enemy by running a target search.
		if(target == null)FindTarget(radiusFindTarget);
	}
	/// <summary>
	/// Entry point on the master for damage forwarded by a follower copy.
	/// </summary>
	[PunRPC]public void _DamageMessage(float damage){
		DamageMessage(damage,null);
	}

    public void Killed(int score)
    {
        Debug.Log(name + " killed player");
    }

	[PunRPC]public void _showDamage(int damage){ 
		if(hpBar != null)hpBar.ShowDamage(damage);	
	}
	#region Animation
	virtual public void StartAnimationAttack(){
		if(defoltWeapon != null)defoltWeapon.StartAnimationAttack();
	}
	virtual public void EndAnimationAttack(){
		if(defoltWeapon != null)defoltWeapon.EndAnimationAttack();
	}		
	#endregion
	[PunRPC]public void _dead(){
		if(!die)Dead();
	}
	
	/// <summary>
	/// Overwritten by OnPhotonSerializeView on follower copies.
	/// </summary>
	Vector3 correctPos = new Vector3(-10000,-10000,0);
	Quaternion correctRot = Quaternion.identity;
	
	#region raycast and find target
	/// <summary>
	/// Returns true only when the first thing hit has the target as its root; a target hidden
	/// behind anything else gives false.
	/// </summary>
	public bool RayForward(float dist){
		if(rayPoint == null)rayPoint = transform;

		RaycastHit hit;
		if(Physics.Raycast(rayPoint.position,transform.forward,out hit,dist)){
			if(hit.transform.root == target)return true;
			return false;
		}
		return false;
	}
	public bool SphereForward(float dist){		
		if(rayPoint == null)rayPoint = transform;

		RaycastHit hit;
		// The sphere's radius is twice the agent radius, so the check is wider than the ray in
		// RayForward.
		if(Physics.SphereCast(rayPoint.position,agent.radius*2,transform.forward,out hit,dist)){
			if(hit.transform.root == target)return true;
			return false;
		}
		return false;
	}
	public void Rotation(Vector3 vector,float speed = 2){
		Quaternion look = Quaternion.LookRotation(vector);
		// Turns only a fraction deltaTime * speed toward the look direction each frame. At 60 fps
		// with speed 2 that is about 3%, so the turn is gradual.
		transform.rotation = Quaternion.Slerp(transform.rotation,look,Time.deltaTime * speed);
	}

	/// <summary>
	/// minDist starts as the search radius and shrinks to each closer match, so the nearest living
	/// player in the same room wins. The method never clears an existing target and does nothing
	/// while the current room is not opened.
	/// </summary>
	public void FindTarget(float minDist){
		if(curentRoom != null){
			if(!curentRoom.isOpened)return;
		}
		if(Core.onlineGame){
			foreach (PlayerInfo p in Core.onlineGame.playersInfo){
				if(p.player == null)continue;
				float dist = (transform.position - p.player.transform.position).magnitude;
				if(minDist > dist){
					if(p.player.health > 0){
						if(p.player.curentRoom == curentRoom){
							target = p.player.transform;
							minDist = dist;
						}
					}
				}
			}
		}else if(Core.player != null){
			float dist = (transform.position - Core.player.transform.position).magnitude;
			// Offline the comparison is inclusive, so a player at exactly minDist is taken.
			if(minDist >= dist && !Core.player.die)target = Core.player.transform; 
		}		
	}
	#endregion
	public void FolowingTarget(bool value){
		// isStopped is set only while the agent is enabled, so follower copies are left alone.
		if(agent.enabled)agent.isStopped = !value;
	}
	#region Animation Functions for Network	
	/// <summary>
	/// Each wrapper skips values that are already set. A follower applies the change only locally;
	/// the AI owner in a room sends it to All, itself included, and otherwise applies it directly.
	/// </summary>
	public void AnimSetFloat(string key, float value){
		if(anim.GetFloat(key) == value)return;
		if(typeNetwork == 1){
			_AnimSetFloat(key,value);
		}else{
			if(PhotonNetwork.inRoom)photonView.RPC("_AnimSetFloat",PhotonTargets.All,key,value);
			else _AnimSetFloat(key,value);
		}
	}
	[PunRPC]public void _AnimSetFloat(string key, float value){
		anim.SetFloat(key,value);
	}


	public void AnimSetBool(string key, bool value){
		if(anim.GetBool(key) == value)return;
		if(typeNetwork == 1){
			_AnimSetBool(key,value);
		}else{
			if(PhotonNetwork.inRoom)photonView.RPC("_AnimSetBool",PhotonTargets.All,key,value);
			else _AnimSetBool(key,value);
		}
	}
	[PunRPC]public void _AnimSetBool(string key, bool value){
		anim.SetBool(key,value);
	}


	/// <summary>
	/// Triggers have no stored value to compare, so this one always sends.
	/// </summary>
	public void AnimSetTrigget(string key){
		if(typeNetwork == 1){
			_AnimSetTrigget(key);
		}else{
			if(PhotonNetwork.inRoom)photonView.RPC("_AnimSetTrigget",PhotonTargets.All,key);
			else _AnimSetTrigget(key);
		}
	}
	[PunRPC]public void _AnimSetTrigget(string key){
		anim.SetTrigger(key);
	}

	
	public void AnimSetInt(string key, int value){
		if(anim.GetInteger(key) == value)return;
		if(typeNetwork == 1){
			_AnimSetInt(key,value);
		}else{
			if(PhotonNetwork.inRoom)photonView.RPC("_AnimSetInt",PhotonTargets.All,key,value);
			else _AnimSetInt(key,value);
		}
	}
	[PunRPC]public void _AnimSetInt(string key, int value){
		anim.SetInteger(key,value);
	}

	public void AnimSetSpeed(float speed){
		if(anim.GetFloat("Speed") == speed)return;
		if(typeNetwork == 1){
			_AnimSetSpeed(speed);
		}else{
			if(PhotonNetwork.inRoom)photonView.RPC("_AnimSetSpeed",PhotonTargets.All,speed);
			else _AnimSetSpeed(speed);
		}
	}
	[PunRPC]public void _AnimSetSpeed(float speed){
		anim.SetFloat("Speed",speed);
	}
	#endregion		
	/// <summary>
	/// ReceiveNext must read in the same order as SendNext: position, rotation, health, maxHealth.
	/// </summary>
	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info){
		if(PhotonNetwork.connected){
			if(stream.isWriting){
				stream.SendNext(transform.position);
				stream.SendNext(transform.rotation);
				stream.SendNext(health);
                stream.SendNext(maxHealth);
			}else{
				correctPos= (Vector3)stream.ReceiveNext();
				correctRot = (Quaternion)stream.ReceiveNext();
				health = (float)stream.ReceiveNext();
                maxHealth = (float)stream.ReceiveNext();
			}
		}
	}

	/// <summary>
	/// An enabled living enemy resets its attack state and animator speed. A dead one on the
	/// AI-owning copy is either destroyed, when its generated inventory is empty, or swapped for a
	/// loot bag.
	/// </summary>
	public virtual void OnEnable(){
		if(!die)
        {
            Init();
            defoltWeapon.EndAnimationAttack();
            anim.SetFloat("SpeedMove", speedMove);
        }
		else if(typeNetwork == 0){
			if(inventory.initGenerate && inventory.items.Count == 0){
				if(PhotonNetwork.inRoom)PhotonNetwork.Destroy(photonView);
				else Destroy(gameObject);
				return;
			}
			if(PhotonNetwork.inRoom){				
				// The master picks the bag and the items and sends them, so every player gets the same loot.
				if(!inventory.initGenerate)inventory.GenerateItems();
				// Range(0,2) yields 0 or 1 and picks the bag prefab; the items go serialized with
				// it.
				photonView.RPC("_switchOnLoot",PhotonTargets.All,UnityEngine.Random.Range(0,2),Core.ToByteArray(new InventoryNetwork.ListItmes(inventory.items)));
				PhotonNetwork.Destroy(photonView);
			}else{
				_switchOnLoot(UnityEngine.Random.Range(0,2),null);
				Destroy(gameObject);
			}			
		}		
	}

	/// <summary>
	/// Spawns the chosen bag at the enemy's pose and gives it the received items, or freshly
	/// generated ones when none were sent and none exist yet, together with the display name and
	/// the room as parent.
	/// </summary>
	[PunRPC]public void _switchOnLoot(int index, byte[] items){		
		GameObject[] prefabs = new GameObject[2];
		prefabs[0] = Resources.Load<GameObject> ("Loot/Loot_Bag_1");
		prefabs[1] = Resources.Load<GameObject> ("Loot/Loot_Bag_2");
		
		ObjectInventory loot = Instantiate(prefabs[index],transform.position,transform.rotation).GetComponent<ObjectInventory>();
		loot.initGenerate = inventory.initGenerate;
		if(items != null)inventory.items = Core.FromByteArray<InventoryNetwork.ListItmes>(items).items;
		else if(!loot.initGenerate)inventory.GenerateItems();		
		loot.items = inventory.items;
		loot.nameShow = inventory.nameShow;
		if(curentRoom != null)loot.transform.SetParent(curentRoom.transform);
	}

    public void Step()
    {

    }
}
