/*
 * Fires bullet patterns on a random timer. Update counts down a delay, picks a random pattern and
 * starts it as a coroutine, and the isFiring flag stops Update from starting a second pattern
 * while one runs. Each shot instantiates the bullet prefab and launches it through
 * BulletScript.StartBullet. A separate fast burst is started from outside through
 * getPlayerOutOfPlatform, which punishmentPlayer calls when the player stays too long.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurretController : MonoBehaviour
{
    [SerializeField]
    private GameObject prefabBullet;
    [SerializeField]
    private float timeBeforeAttack = 2.0f;
    private int attackType;

    System.Random gen = new System.Random();

    private bool isFiring = false;

    private float speedBullet = 10.0f;


    // Start is called before the first frame update
    void Start()
    {
        // The integer overload of Random.Range excludes its maximum, giving 4, 5, 6 or 7 seconds
        // before the first attack.
        timeBeforeAttack = UnityEngine.Random.Range(4, 8);
    }

    void shoot(float speed)
    {

        // The bullet's z rotation is built from the turret's x and y Euler angles, while its
        // flight direction comes from transform.forward.
        GameObject bullet = Instantiate(prefabBullet, transform.position, Quaternion.Euler(0, 0, -transform.rotation.eulerAngles.y - transform.rotation.eulerAngles.x));

        BulletScript bulletScriptBullet = bullet.GetComponent<BulletScript>();
        bulletScriptBullet.StartBullet(speed, (transform.forward));

    }

    /// <summary>
    /// Starts the burst regardless of isFiring, so it can overlap a regular pattern.
    /// </summary>
    public void getPlayerOutOfPlatform()
    {
        StartCoroutine(AttackCheat());
    }

    // Update is called once per frame
    void Update()
    {
        timeBeforeAttack -= Time.deltaTime;
        attackType = UnityEngine.Random.Range(0, 4);
       Debug.Log(attackType);
        if (!isFiring && timeBeforeAttack <= 0.0)
        {
            switch (attackType)
            {
                case 0:
                    StartCoroutine(Attack01());
                    break;
                case 1:
                    StartCoroutine(Attack02());
                    break;
                case 2:
                    StartCoroutine(Attack03());
                    break;
                case 3:
                    StartCoroutine(Attack04());
                    break;
                case 4:
                    StartCoroutine(Attack05());
                    break;
                default:
                    break;
            }
        }

        // The delay is reset whenever it expires, even if isFiring blocked the attack, so a
        // blocked attack is skipped rather than queued.
        if (timeBeforeAttack <= 0.0)
        {
            timeBeforeAttack = UnityEngine.Random.Range(4, 8);
        }
    }
    /// <summary>
    /// Two shots 0.5 s apart, with isFiring set across the wait.
    /// </summary>
    IEnumerator Attack01()
    {
        isFiring = true;

        shoot(speedBullet);

        yield return new WaitForSeconds(0.5f);

        shoot(speedBullet);

        isFiring = false;

    }

    IEnumerator Attack02()
    {
        isFiring = true;

        shoot(speedBullet);

        yield return new WaitForSeconds(0.7f);

        shoot(speedBullet);

        yield return new WaitForSeconds(0.7f);

        shoot(speedBullet);

        isFiring = false;

    }

    /// <summary>
    /// Three shots 1 s apart, with the middle one faster (11 against 10).
    /// </summary>
    IEnumerator Attack03()
    {
        isFiring = true;

        shoot(speedBullet);

        yield return new WaitForSeconds(1f);

        shoot(speedBullet + 1);

        yield return new WaitForSeconds(1f);

        shoot(speedBullet);

        isFiring = false;

    }

    /// <summary>
    /// Three slower shots at speed 9, 0.3 s apart, about 0.6 s in all.
    /// </summary>
    IEnumerator Attack04()
    {
        isFiring = true;

        shoot(speedBullet - 1);

        yield return new WaitForSeconds(0.3f);

        shoot(speedBullet - 1);

        yield return new WaitForSeconds(0.3f);

        shoot(speedBullet - 1);

        isFiring = false;
    }

    IEnumerator Attack05()
    {
        isFiring = true;

        shoot(speedBullet + 5);

        isFiring = false;

        yield return null;
    }

    /// <summary>
    /// Fifteen shots at speed 28 (10 + 18), 0.3 s apart, for about 4.2 s. It sets isFiring, so
    /// regular patterns wait until it ends.
    /// </summary>
    IEnumerator AttackCheat()
    {
        isFiring = true;

        shoot(speedBullet + 18);

        yield return new WaitForSeconds(0.3f);

        shoot(speedBullet + 18);

        yield return new WaitForSeconds(0.3f);

        shoot(speedBullet + 18);

        yield return new WaitForSeconds(0.3f);

        shoot(speedBullet + 18);
        yield return new WaitForSeconds(0.3f);

        shoot(speedBullet + 18);

        yield return new WaitForSeconds(0.3f);

        shoot(speedBullet + 18);

        yield return new WaitForSeconds(0.3f);

        shoot(speedBullet + 18);
        yield return new WaitForSeconds(0.3f);

        shoot(speedBullet + 18);

        yield return new WaitForSeconds(0.3f);

        shoot(speedBullet + 18);

        yield return new WaitForSeconds(0.3f);

        shoot(speedBullet + 18);
        yield return new WaitForSeconds(0.3f);

        shoot(speedBullet + 18);

        yield return new WaitForSeconds(0.3f);

        shoot(speedBullet + 18);

        yield return new WaitForSeconds(0.3f);

        shoot(speedBullet + 18);
        yield return new WaitForSeconds(0.3f);

        shoot(speedBullet + 18);

        yield return new WaitForSeconds(0.3f);

        shoot(speedBullet + 18);

        isFiring = false;
    }



}
