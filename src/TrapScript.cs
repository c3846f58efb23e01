/*
 * Animates traps by name prefix after the main camera first renders them. Rockets slide left,
 * moving pins rise, saws spin, and moving tubes rise 10 units when the player comes within
 * TUBE_DISTANCE. Rockets and moving pins also flip between two sprites, and a touch from the
 * player plays a short three-sprite flash. RenderFlg gates all of this: nothing moves until
 * OnWillRenderObject sets it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;

public class TrapScript : MonoBehaviour
{
    public Sprite[] ObjSprite;
    private string ObjName;
    private SpriteRenderer Sr;
    private bool RenderFlg = false;
    private bool StopFlg = false;
    private GameObject Player;

    void Start()
    {
        ObjName = this.gameObject.name;
        Sr = this.gameObject.GetComponent<SpriteRenderer>();
        Player = GameObject.FindWithTag("Player");
    }

    void Update()
    {
        if(RenderFlg)
        {
            if (ObjName.StartsWith("TrapRocketPrefab"))
            {
                // The step is a fixed amount per frame, so at 60 frames per second ROCKET 0.1
                // moves the rocket 6 units per second.
                float x = this.transform.position.x - Common.TRAP.SPEED.ROCKET;
                this.transform.position = new Vector3(x, transform.position.y, transform.position.z);
            }

            if(ObjName.StartsWith("TrapMovePinPrefab"))
            {
                float y = this.transform.position.y + Common.TRAP.SPEED.TOGE;
                this.transform.position = new Vector3(transform.position.x, y, transform.position.z);
            }
            
            if(ObjName.StartsWith("TrapSawPrefab"))
            {
                var angle = this.transform.rotation.eulerAngles;
                angle.z -= Time.deltaTime * Common.TRAP.SPEED.SAW;
                this.transform.rotation = Quaternion.Euler(angle);
            }

            if(ObjName.StartsWith("MoveTubePrefab"))
            {
                if(!StopFlg)
                {
                    // dis is signed. Once the player is past the tube, dis is negative and still
                    // below the threshold, so the tube is triggered then too. StopFlg makes the
                    // rise happen only once.
                    var dis = transform.position.x - Player.transform.position.x;
                    //プレイヤーが2m以内に近づいたら移動
                    if (dis < Common.TRAP.TUBE_DISTANCE)
                    {
                        iTween.MoveBy(this.gameObject, iTween.Hash("y", 10, "time", 2, "easeType", "linear"));
                        StopFlg = true;
                    }
                }
            }
        }
    }
    //カメラに描画されたとき
    void OnWillRenderObject()
    {
        // Camera.current is the camera rendering at that moment, so only the main camera starts
        // the trap, and RenderFlg limits this to the first sighting.
        if(Camera.current.tag  == "MainCamera" && !RenderFlg)
        {	
            Debug.Log("発見");
            if(ObjName.StartsWith("TrapRocketPrefab") || ObjName.StartsWith("TrapMovePinPrefab"))
            {
                StartCoroutine(ColChangeSprite1());
            }
            RenderFlg = true;
        }
    }

    private IEnumerator ColChangeSprite1()
    {
        // Alternates between ObjSprite[0] and ObjSprite[1] every 0.1 s without end, so the array
        // needs at least two sprites.
        int cnt = 0;
        while (true)
        {
            //画像変更
            Sr.sprite = ObjSprite[cnt];
            if(cnt == 0)
            {
                cnt ++;
            }
            else
            {
                cnt = 0;
            }
            Debug.Log(cnt);
            yield return new WaitForSeconds(0.1f);
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.gameObject.tag == "Player")
        {
            // Each touch starts a new flash, and for rockets and pins it runs alongside the flip
            // loop, which can overwrite the sprite.
            StartCoroutine(ColChangeSprite2());
        }
    }

    private IEnumerator ColChangeSprite2()
    {
        //画像変更
        Sr.sprite = ObjSprite[1];
        yield return new WaitForSeconds(0.02f);
        Sr.sprite = ObjSprite[2];
        yield return new WaitForSeconds(0.02f);
        Sr.sprite = ObjSprite[0];
    }
}
