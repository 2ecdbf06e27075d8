/*
 * Item effect that forces up to three target clears in a row. It attaches a particle effect to the
 * main camera, two units up and five back, and tweens it along its own z axis. Each round clears
 * the current target, switches the camera to high speed, waits skipInterval seconds and returns to
 * normal speed. A fever stops the loop before the next clear; during fever the camera gets fever
 * speed and is not reset to normal.
 */
using UnityEngine;
using System.Collections;

namespace Endless
{
    public class MeteorControl : ItemEffectControl
    {
        // ========================================
        // public変数
        // ========================================
          public float skipInterval;
             public float particleMoveDistance;
          public GameObject meteorParticlePrefab;

                public override IEnumerator OnEffectStart()
             {
                SingletonMonoBehaviour<SoundManager>.Instance.Play("endlessMeteor", false);
           
                CheckClear checkClear = Camera.main.GetComponent<CheckClear>();
                ComboControl comboControl = Camera.main.GetComponent<ComboControl>();
                CameraControl cameraControl = Camera.main.GetComponent<CameraControl>();
                GameObject mainCam = Camera.main.gameObject;
                    GameObject meteorParticle = (GameObject)Instantiate ( meteorParticlePrefab, 
                    mainCam.transform.position, mainCam.transform.rotation );
                meteorParticle.name = "ItemMeteorParticle";
                  meteorParticle.transform.parent = mainCam.transform;
                meteorParticle.transform.localPosition = new Vector3 ( 0f, 2f, -5f );
                  // The particle covers particleMoveDistance over two skip intervals with linear
                  // easing.
                  iTween.MoveBy(meteorParticle, iTween.Hash("z", particleMoveDistance, "space", Space.Self, 
                              "time", (2f*skipInterval), "easetype", iTween.EaseType.linear ));

                      for ( int i = 0; i < 3; i++ )
             {
                        // フィーバー中ならストップ
                if ( comboControl.IsFever() )
                    {
                            break;
                     }

                        checkClear.ForceTargetClear();
                        cameraControl.SetHighSpeed();
                        if ( comboControl.IsFever() )      cameraControl.SetFeverSpeed();

                        yield return new WaitForSeconds(skipInterval);
                        if ( !comboControl.IsFever() )       cameraControl.SetNormalSpeed();        
                    }

                 // Runs once the loop ends, either after three rounds or at the first round that
                 // starts in fever.
                 Destroy(meteorParticle);
             this.gameObject.SetActive(false);
         }
    }
}
