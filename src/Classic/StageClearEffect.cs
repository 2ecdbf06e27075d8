/*
 * Runs the map visuals around stage progress. StartEffect turns a cleared stage's walls into stars
 * one by one. LightingNextStage pulses the next stage's walls, and ShowNextStage reveals that
 * runway's wires and colliders. Three endless coroutines fade the wall, runway-frame and flame
 * materials by camera distance, pausing while guiControl.IsMap() is true. OnStart must run before
 * them, because it fills the per-runway material and runway arrays that GetAlpha and those
 * coroutines index. Progress comes from the PlayerPrefs keys nextStage and scoreInStage plus the
 * stage index.
 */
using UnityEngine;
using System.Collections;

namespace Classic
{
    public class StageClearEffect : MonoBehaviour {
        private const int maxStage = 47;

        public GameObject effectPrefab;
        public GameObject scoreEffectPrefab;
        public GameObject shootingStarPrefab;
        public GameObject[] scores;
        public Material wallLighting;
        public Material wallDefault;
        public Material wallForStartStage;
        public Material runwayFlameMaterial;
        public GameObject flame;
        GameObject[] walls;
        public GameObject ToBeContinued;

        MapControl mapControl;
        GUIControl guiControl;
        float alphaTime;
        float alpha;
        /// <summary>
        /// Each runway gets its own clone so its frame alpha can differ from the others. OnStart
        /// fills it.
        /// </summary>
        Material[] runwayFlameMaterials = new Material[maxStage];
        readonly float cameraEffectRatio = 0.08f;
        /// <summary>
        /// Screen fractions (x, y) where the shooting star for each score index 0–4 begins.
        /// </summary>
        readonly Vector2[] shootingStarStartPositions = {
            new Vector2(0.34f,0.9f),
            new Vector2(0.42f,0.9f),
            new Vector2(0.50f,0.9f),
            new Vector2(0.58f,0.9f),
            new Vector2(0.66f,0.9f)
        };
        Shader diffuse, transparentDiffuse;
        public Material flameMaterial;
        GameObject[] runways = new GameObject[maxStage];

        // Use this for initialization
        public void OnStart () {
            // The ToBeContinued object is spawned once nextStage reaches maxStage.
            if (PlayerPrefs.GetInt("nextStage") >= maxStage) {
                Instantiate(ToBeContinued, ToBeContinued.transform.position, ToBeContinued.transform.rotation);
            }

            for(int i = 0; i < maxStage; i++) {
                runwayFlameMaterials[i] = new Material(runwayFlameMaterial);
                // Index i holds the object named runway(i+1). Every name must resolve, since the
                // next loop dereferences each entry.
                runways[i] = GameObject.Find("runway"+(i+1));
            }

            mapControl = GetComponent<MapControl>();
            guiControl = GetComponent<GUIControl>();

            diffuse = Shader.Find("Unlit/Texture");
            transparentDiffuse = Shader.Find("Unlit/Transparent (Alpha)");
            // The flame starts opaque. ChangeFlameMaterial later swaps shaders by distance.
            flameMaterial.shader = diffuse;
            for(int i = 0; i < maxStage; i++) {
                // Both wire meshes of a runway share one clone, so a single SetFloat fades both.
                runways[i].transform.Find("CubeWireMergeA").renderer.material = runwayFlameMaterials[i];
                runways[i].transform.Find("CubeWireMergeB").renderer.material = runwayFlameMaterials[i];
                runwayFlameMaterials[i].SetFloat("_Alpha", 1f);
            }

            wallForStartStage.SetFloat("_Alpha", 0.7f);
        }

        // ステージクリアエフェクト
        public IEnumerator StartEffect(int score, GameObject[] walls) {
            yield return new WaitForSeconds(0.6f);
            // Walls animate only when the new score beats the stored one for the current stage.
            // That stored value reads as 0 for an unplayed stage. Wall i is paired with score slot
            // score-i-1, so score 3 drives walls 0, 1, 2 with slots 2, 1, 0. Each wall takes about
            // 0.8 s, and walls needs at least score entries.
            if (score > PlayerPrefs.GetInt("scoreInStage"+GetComponent<MapControl>().GetStage())) {
                for(int i = 0; i < score; i++) {
                    PlayOneShotScore(score - i - 1);
                    PlayOneShotShootingStar(score-i-1, walls[i].transform.position);
                    yield return new WaitForSeconds(0.2f);
                    // 壁スコアが表示、＆カメラにエフェクト
                    PlayOneShot(walls[i].transform.position);
                    yield return new WaitForSeconds(0.1f);
                    // SE
                    SingletonMonoBehaviour<SoundManager>.Instance.Play("score", false, false, 1f);
                    // 壁を石から星に
                    for(int j = 0; j < walls[i].transform.childCount; j++) {
                        walls[i].transform.GetChild(j).renderer.material = wallForStartStage;
                        walls[i].transform.GetChild(j).renderer.enabled = true;
                    }
                    yield return new WaitForSeconds(0.5f);
                }
            }
            // Runs whether or not walls were animated.
            guiControl.ResetShowButtonTime();
        }

        public IEnumerator LightingNextStage(){
            if (PlayerPrefs.GetInt("nextStage") < maxStage) {
                int nextStage = PlayerPrefs.GetInt("nextStage");
                float time = Time.time;
                GameObject[] walls = new GameObject[5];
                for(int i = 0; i < 5; i++) {
                    // Collects Wall1–Wall5 of runway nextStage+1, which is the stage with index
                    // nextStage.
                    walls[i] = GameObject.Find("runway"+(PlayerPrefs.GetInt("nextStage")+1)).transform.FindChild("Wall"+(i+1)).gameObject;
                }
                foreach(GameObject wall in walls) {
                    for(int i = 0; i < wall.transform.childCount; i++) {
                        wall.transform.GetChild(i).renderer.enabled = true;
                        wall.transform.GetChild(i).renderer.material = wallLighting;
                    }
                }
                // Keeps pulsing until something else changes the nextStage key.
                while(nextStage == PlayerPrefs.GetInt("nextStage")) {
                    // The angular speed is 36/(2π) ≈ 5.73 rad/s, giving a period of about 1.1 s.
                    // Alpha swings between 0 and half of GetAlpha.
                    wallLighting.SetFloat("_Alpha", (Mathf.Cos(36/
                                                               (2*Mathf.PI)*
                                                               (Time.time - time))+1)/2
                                          * GetAlpha() * 0.5f);
                    yield return null;
                }
                // After the pulse, all walls revert to the star material and are hidden. Only as
                // many as the stored score for that stage are shown again.
                foreach(GameObject wall in walls) {
                    for(int i = 0; i < wall.transform.childCount; i++) {
                        wall.transform.GetChild(i).renderer.material = wallForStartStage;
                        wall.transform.GetChild(i).renderer.enabled = false;
                    }
                }
                for(int i = 0; i < PlayerPrefs.GetInt("scoreInStage"+nextStage); i++) {
                    for(int j = 0; j < walls[i].transform.childCount; j++) {
                        walls[i].transform.GetChild(j).renderer.enabled = true;
                    }
                }
            }
            yield return null;
        }
        public IEnumerator ShowNextStage () {
            SingletonMonoBehaviour<SoundManager>.Instance.Play("stageAppear", false, false, 1f);
            // The looked-up runway is only used in the else branch.
            GameObject runway = GameObject.Find("runway"+(PlayerPrefs.GetInt("nextStage") + 1));
            if (PlayerPrefs.GetInt("nextStage") == maxStage) {
                Instantiate(ToBeContinued, ToBeContinued.transform.position, ToBeContinued.transform.rotation);
            }
            else {
                for(int i = 0; i < runway.transform.childCount; i ++) {
                    // Only the wire meshes become visible. Goal boxes and the four sides of each
                    // wall get their colliders enabled.
                    if (runway.transform.GetChild(i).gameObject.name == "CubeWireMergeA" || runway.transform.GetChild(i).gameObject.name == "CubeWireMergeB") {
                        runway.transform.GetChild(i).gameObject.renderer.enabled = true;
                    }
                    else if (runway.transform.GetChild(i).gameObject.name.Contains("GoalTargetBox")) {
                        runway.transform.GetChild(i).gameObject.collider.enabled = true;
                    }
                    else if (runway.transform.GetChild(i).gameObject.name.Contains("Wall")) {
                        runway.transform.GetChild(i).FindChild("Leftwall").collider.enabled = true;   
                        runway.transform.GetChild(i).FindChild("Rightwall").collider.enabled = true;   
                        runway.transform.GetChild(i).FindChild("Underwall").collider.enabled = true;   
                        runway.transform.GetChild(i).FindChild("Upperwall").collider.enabled = true;   
                    }
                }
            }
            yield return null;
        }

        // Debug用
        public void ShowAllStageForDebug(){
        }

        private float GetAlpha(){
            // Computed at most once per Time.time value, so the many calls in one frame share the
            // result. The value is (distance from this object to the current runway ÷ distance
            // from the camera home position to it) cubed. At home that gives 1, and halfway in it
            // gives 0.125.
            if (alphaTime != Time.time) {
                alphaTime = Time.time;
                alpha = Mathf.Pow(Vector3.Distance(transform.position, runways[mapControl.GetStage()].transform.position) / Vector3.Distance(GetComponent<CameraControl>().GetHomePosition(), runways[mapControl.GetStage()].transform.position), 3);
            }
            return alpha;
        }

        public IEnumerator ChangeWallMaterial(){
            while(true){
                if(guiControl.IsMap() == false){
                    // Scaled by 0.7 so that at the home position it matches the 0.7 set in
                    // OnStart.
                    wallForStartStage.SetFloat("_Alpha", GetAlpha() * 0.7f);
                }
                yield return null;
            }
        }

        public IEnumerator ChangeOtherRunwayMaterial(){
            while(true){
                if(guiControl.IsMap() == false){
                    for(int i = 0; i < maxStage; i++){
                        float alpha;
                        if (i == mapControl.GetStage()) {
                            // The current stage's runway gets 0.5 extra, capped at 1, so it stays
                            // more visible than the rest as the camera approaches.
                            alpha = Mathf.Min(GetAlpha() + 0.5f, 1);
                        }
                        else {
                            alpha = GetAlpha();
                        }
                        runwayFlameMaterials[i].SetFloat("_Alpha", alpha);
                    }
                }
                yield return null;
            }
        }

        public IEnumerator ChangeFlameMaterial() {
            while(true){
                if(guiControl.IsMap() == false) {
                    // Above 0.85 the flame uses the opaque unlit shader, and at or below it the
                    // alpha-blended one. The shader is only reassigned when it changes, and _Alpha
                    // is only written while blended.
                    if (GetAlpha() > 0.85f && flameMaterial.shader != diffuse) {
                        flameMaterial.shader = diffuse;
                    }
                    else if (GetAlpha() <= 0.85f && flameMaterial.shader != transparentDiffuse) {
                        flameMaterial.shader = transparentDiffuse;
                    }
                    if (flameMaterial.shader == transparentDiffuse) {
                        flameMaterial.SetFloat("_Alpha", GetAlpha());
                    }
                }
                yield return null;
            }
        }

        void PlayOneShot(Vector3 position) {
            // Each burst is destroyed after 2 seconds.
            Destroy(Instantiate(effectPrefab, GetEffectPosition(position), Quaternion.identity), 2);
        }

        void PlayOneShotScore(int i) {
            Destroy(Instantiate(scoreEffectPrefab, scores[i].transform.position, Quaternion.identity), 2);
        }

        void PlayOneShotShootingStar(int i, Vector3 position) {
            // Starts 70 units in front of the camera at the slot's screen point and flies to the
            // effect point in 0.5 s. It is destroyed at the same 0.5 s mark.
            GameObject particle = Instantiate(shootingStarPrefab, Camera.main.ScreenToWorldPoint(new Vector3(shootingStarStartPositions[i].x * Screen.width, shootingStarStartPositions[i].y * Screen.height, 70f)), Quaternion.identity) as GameObject;
            iTween.MoveTo(particle, iTween.Hash("x", GetEffectPosition(position).x, "y", GetEffectPosition(position).y, "z", GetEffectPosition(position).z, "space", "world", "time", 0.5f));
            Destroy(particle, 0.5f);
        }

        //カメラと引数のポジションの間を、cameraEffectRatioの比率で補間したポジションを返す
        private Vector3 GetEffectPosition(Vector3 position){
            // A ratio of 0.08 lands 8% of the way from this object to the target: from (0,0,0)
            // toward (0,0,50) it gives (0,0,4).
            return new Vector3(Mathf.Lerp(transform.position.x, position.x, cameraEffectRatio), Mathf.Lerp(transform.position.y, position.y, cameraEffectRatio), Mathf.Lerp(transform.position.z, position.z, cameraEffectRatio));
        }
    }
}
