/*
 * Holds a sequence of target orientations for a rotating object and judges, one target at a time,
 * whether the object's rotation matches the current target within ClearEase degrees. Reset fills
 * the sequence and rewinds a shared counter. Check, ForceTargetClear and TargetSkip each advance
 * that counter and report the outcome to GameControl, and IsStageClear turns true once the counter
 * reaches the sequence length. The three object names in m_simpleCubeNames draw targets from
 * grouped tables of Euler angles, and any orientation in the target's group counts as a match.
 * Other objects get random 90-degree x and y targets and need a direct match.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Endless {
    public class CheckClear : MonoBehaviour {

        /// <summary>
        /// Tolerance in degrees, compared against Quaternion.Angle. A rotation matches only when it
        /// is strictly less than this far away.
        /// </summary>
        public float ClearEase = 10f; // 誤差の度合い
        /// <summary>
        /// Target Euler angles in play order. Awake allocates it, Reset fills it, and m_count
        /// indexes the current entry.
        /// </summary>
        private Vector3[] m_clearRotation;
        private GameObject m_rotateTarget;
        /// <summary>
        /// Object names, after the "(Clone)" suffix is removed, that use the grouped tables below
        /// instead of random targets. A name's position here is used only to look up its dictionary
        /// entry.
        /// </summary>
        private string[] m_simpleCubeNames = { "Object00", "Object01", "Object02" };
        /// <summary>
        /// For each listed object, groups of Euler angles. NearEnoughtToClear treats orientations
        /// within one group as interchangeable, and FindNearestTargetRotation chooses among them.
        /// Reset only ever draws the first entry of a randomly chosen group as a target.
        /// </summary>
        Dictionary<string, List<List<Vector3>>> m_simpleClearRotations = new Dictionary<string, List<List<Vector3>>>(){
            { "Object00", ////////// * START * //////////// Object00の特殊目標
                new List<List<Vector3>>() {
                    // 自由な方向の辺×↕軸×正負の360/4（＋飛ばし5周目）通り
                    new List<Vector3>() {
                        // Reset rejects this (0,0,0) first entry as the first target, so
                        // Object00's first target always comes from another group.
                        new Vector3(0, 0, 0),
                        new Vector3(0, 90, 0),
                        new Vector3(0, 180, 0),
                        new Vector3(0, 270, 0),
                        new Vector3(180, 0, 180),
                        new Vector3(180, 90, 180),
                        new Vector3(180, 180, 180),
                        new Vector3(180, 270, 180),
                    },
                    // 顔が上を向いた時の横方向4×上下方向3の
                    // 左1 上下0, 左1 上下0裏, 左1 上下90, 左1 上下90裏,
                    // 左1 上下180, 左1 上下180裏, 左1 上下270, 左1 上下270裏,
                    // 左1 上下270, 左1 上下270裏,  左1 上下180, 左1 上下180裏
                    // 左1 上下90, 左1 上下90裏, 左1 上下0裏, 左1 上下0,のそれぞれに
                    // 飛ばし5周目で0.5刻みで一回転する回転
                    new List<Vector3>() {
                        new Vector3(0, 0, 90),
                        new Vector3(0, 180, 270),
                        new Vector3(90, 0, 90),
                        new Vector3(90, 90, 180),
                        new Vector3(90, 180, 270),
                        new Vector3(90, 270, 0),
                        new Vector3(180, 0, 90),
                        new Vector3(180, 180, 270),
                        new Vector3(270, 0, 90),
                        new Vector3(270, 90, 0),
                        new Vector3(270, 180, 270),
                        new Vector3(270, 270, 180),
                    },
                    // 顔が下を向いた時の横方向4×上下方向3の
                    // 左1 上下0, 左1 上下0裏, 左1 上下90, 左1 上下90裏,
                    // 左1 上下180, 左1 上下180裏, 左1 上下270, 左1 上下270裏,
                    // 左1 上下270, 左1 上下270裏,  左1 上下180, 左1 上下180裏
                    // 左1 上下90, 左1 上下90裏, 左1 上下0裏, 左1 上下0,のそれぞれに
                    // 飛ばし5周目で0.5刻みで一回転する回転
                    new List<Vector3>() {
                        new Vector3(0, 0, 180),
                        new Vector3(0, 90, 180),
                        new Vector3(0, 180, 180),
                        new Vector3(0, 270, 180),
                        new Vector3(180, 0, 0),
                        new Vector3(180, 90, 0),
                        new Vector3(180, 180, 0),
                        new Vector3(180, 270, 0),
                    },
                    // 顔が右を向いた時の横方向4×上下方向3の
                    // 左1 上下0, 左1 上下0裏, 左1 上下90, 左1 上下90裏,
                    // 左1 上下180, 左1 上下180裏, 左1 上下270, 左1 上下270裏,
                    // 左1 上下270, 左1 上下270裏,  左1 上下180, 左1 上下180裏
                    // 左1 上下90, 左1 上下90裏, 左1 上下0裏, 左1 上下0,のそれぞれに
                    // 飛ばし5周目で0.5刻みで一回転する回転
                    new List<Vector3>() {
                        new Vector3(0, 0, 270),
                        new Vector3(0, 180, 90),
                        new Vector3(90, 0, 270),
                        new Vector3(90, 90, 0),
                        new Vector3(90, 180, 90),
                        new Vector3(90, 270, 180),
                        new Vector3(180, 0, 270),
                        new Vector3(180, 180, 90),
                        new Vector3(270, 0, 270),
                        new Vector3(270, 90, 180),
                        new Vector3(270, 180, 90),
                        new Vector3(270, 270, 0),
                    },
                    // 顔が左を向いた時の横方向4×上下方向3の
                    // 左1 上下0, 左1 上下0裏, 左1 上下90, 左1 上下90裏,
                    // 左1 上下180, 左1 上下180裏, 左1 上下270, 左1 上下270裏,
                    // 左1 上下270, 左1 上下270裏,  左1 上下180, 左1 上下180裏
                    // 左1 上下90, 左1 上下90裏, 左1 上下0裏, 左1 上下0,のそれぞれに
                    // 飛ばし5周目で0.5刻みで一回転する回転
                    new List<Vector3>() {
                        new Vector3(0, 90, 90),
                        new Vector3(0, 270, 270),
                        new Vector3(90, 0, 0),
                        new Vector3(90, 90, 90),
                        new Vector3(90, 180, 180),
                        new Vector3(90, 270, 270),
                        new Vector3(180, 90, 90),
                        new Vector3(180, 270, 270),
                        new Vector3(270, 0, 180),
                        new Vector3(270, 90, 90),
                        new Vector3(270, 180, 0),
                        new Vector3(270, 270, 270),
                    },
                    /// ちょっと一捻り
                    new List<Vector3>() {
                        new Vector3(0, 90, 270),
                        new Vector3(0, 270, 90),
                        new Vector3(90, 0, 180),
                        new Vector3(90, 90, 270),
                        new Vector3(90, 180, 0),
                        new Vector3(90, 270, 90),
                        new Vector3(180, 90, 270),
                        new Vector3(180, 270, 90),
                        new Vector3(270, 0, 0),
                        new Vector3(270, 90, 270),
                        new Vector3(270, 180, 180),
                        new Vector3(270, 270, 90),
                    },
                }
            },
            ////////// * END * ////////////
        	{ "Object01", ////////// * START * //////////// Object01の特殊目標
                new List<List<Vector3>>() {
                    // 上方向の×↕軸×正負の4通り
                    new List<Vector3>() {
                        // As with Object00, this (0,0,0) entry can become a target only after the
                        // first slot.
                        new Vector3(0, 0, 0),
                        new Vector3(0, 180, 90),
                        new Vector3(180, 0, 270),
                        new Vector3(180, 180, 180),
                    },
                    // 横方向0 × 上90右90, 横方向0 × 上90左90, 横方向0 × 上270右90, 横方向0 × 上270左90,
                    // 横方向180 × 上90右90, 横方向180 × 上90左90, 横方向180 × 上270右90, 横方向180 × 上270左90
                    // のそれぞれに飛ばし5周目で0.5刻みで一回転する回転
                    new List<Vector3>() {
                        new Vector3(0, 0, 90),
                        new Vector3(0, 180, 0),
                        new Vector3(180, 0, 180),
                        new Vector3(180, 180, 270),
                    },
                    // 横方向90 × 上90右90, 横方向90 × 上90左90, 横方向90 × 上270右90, 横方向90 × 上270左90,
                    // 横方向270 × 上90右90, 横方向270 × 上90左90, 横方向270 × 上270右90, 横方向270 × 上270左90
                    // のそれぞれに飛ばし5周目で0.5刻みで一回転する回転
                    new List<Vector3>() {
                        new Vector3(0, 0, 180),
                        new Vector3(0, 180, 270),
                        new Vector3(180, 0, 90),
                        new Vector3(180, 180, 0),
                    },
                    // 横方向90 × 上0, 横方向90 × 上90, 横方向90 × 上270, 横方向90 × 上0,
                    // 横方向270 × 上0, 横方向270 × 上90, 横方向270 × 上270, 横方向270 × 上180
                    // のそれぞれに飛ばし5周目で0.5刻みで一回転する回転
                    new List<Vector3>() {
                        new Vector3(0, 0, 270),
                        new Vector3(0, 180, 180),
                        new Vector3(180, 0, 0),
                        new Vector3(180, 180, 90),
                    },// 横方向0 × 上90, 横方向0 × 上貫通90, 横方向0 × 上270, 横方向0 × 上貫通270,
                     // 横方向180 × 上90右90, 横方向180 × 上貫通90右90, 横方向180 × 上270右90, 横方向180 × 上貫通270右90,
                     // 横方向0 × 上90左90, 横方向0 × 上貫通90左90, 横方向0 × 上270左90, 横方向0 × 上貫通270左90,
                     // 横方向180 × 上90, 横方向180 × 上貫通90, 横方向180 × 上270, 横方向180 × 上貫通270,のそれぞれに
                    // 飛ばし5周目で0.5刻みで一回転する回転
                    new List<Vector3>() {
                        new Vector3(0, 90, 0),
                        new Vector3(0, 90, 90),
                        new Vector3(0, 270, 0),
                        new Vector3(0, 270, 90),
                        new Vector3(180, 90, 180),
                        new Vector3(180, 90, 270),
                        new Vector3(180, 270, 180),
                        new Vector3(180, 270, 270),
                    },
                    new List<Vector3>() {
                        new Vector3(0, 90, 180),
                        new Vector3(0, 90, 270),
                        new Vector3(0, 270, 180),
                        new Vector3(0, 270, 270),
                        new Vector3(180, 90, 0),
                        new Vector3(180, 90, 90),
                        new Vector3(180, 270, 0),
                        new Vector3(180, 270, 90),
                    },
                    // 横方向90 × 上0, 横方向90 × 上貫通0, 横方向90 × 上270, 横方向90 × 上貫通270,
                    // 横方向270 × 上90右90, 横方向270 × 上貫通90右90, 横方向270 × 上270右90, 横方向270 × 上貫通270右90,
                    // 横方向90 × 上0左90, 横方向90 × 上貫通0左90, 横方向90 × 上270左90, 横方向90 × 上貫通270左90,
                    // 横方向180 × 上0, 横方向180 × 上貫通0, 横方向180 × 上270, 横方向180 × 上貫通270,のそれぞれに
                    // 飛ばし5周目で0.5刻みで一回転する回転
                    new List<Vector3>() {
                        new Vector3(90, 0, 0),
                        new Vector3(90, 0, 270),
                        new Vector3(90, 90, 0),
                        new Vector3(90, 90, 90),
                        new Vector3(90, 180, 90),
                        new Vector3(90, 180, 180),
                        new Vector3(90, 270, 180),
                        new Vector3(90, 270, 270),
                        new Vector3(270, 0, 0),
                        new Vector3(270, 0, 270),
                        new Vector3(270, 90, 180),
                        new Vector3(270, 90, 270),
                        new Vector3(270, 180, 90),
                        new Vector3(270, 180, 180),
                        new Vector3(270, 270, 0),
                        new Vector3(270, 270, 90),
                    },
                    // 横方向90 × 上90, 横方向90 × 上180, 横方向90 × 上180右90, 横方向90 × 上270右90,
                    // 横方向90 × 上0左90, 横方向90 × 上270左90, 横方向90 × 上0, 横方向90 × 上270,
                    // 横方向270 × 上90, 横方向270 × 上180, 横方向270 × 上0右90, 横方向270 × 上90右90,
                    // 横方向270 × 上0, 横方向270 × 上270, 横方向270 × 上180左90, 横方向270 × 上270左90,
                    // 横方向のそれぞれに飛ばし5周目で0.5刻みで一回転する回転
                    new List<Vector3>() {
                        new Vector3(90, 0, 90),
                        new Vector3(90, 0, 180),
                        new Vector3(90, 90, 180),
                        new Vector3(90, 90, 270),
                        new Vector3(90, 180, 0),
                        new Vector3(90, 180, 270),
                        new Vector3(90, 270, 0),
                        new Vector3(90, 270, 90),
                        new Vector3(270, 0, 90),
                        new Vector3(270, 0, 180),
                        new Vector3(270, 90, 0),
                        new Vector3(270, 90, 90),
                        new Vector3(270, 180, 0),
                        new Vector3(270, 180, 270),
                        new Vector3(270, 270, 180),
                        new Vector3(270, 270, 270),
                    },
                }
        	}, ////////// * END * ////////////
        	{ "Object02", ////////// * START * //////////// Object02の特殊目標
                new List<List<Vector3>>() {
                    // 上方向の90の倍数以下 × 右の90の倍数以下(2x2x2キューブを考え、8つのそれぞれの目線から見える上の面分の位置)
                    new List<Vector3>() {
                        // This (0,0,0) entry is likewise refused for the first slot by Reset.
                        new Vector3(0, 0, 0),
                        new Vector3(0, 180, 90),
                        new Vector3(180, 0, 270),
                        new Vector3(180, 180, 180),
                        new Vector3(180, 270, 270),
                        new Vector3(270, 270, 0),
                        new Vector3(270, 270, 90),
                        new Vector3(0, 90, 0),
                        new Vector3(0, 90, 90),
                        new Vector3(180, 270, 180),
                        new Vector3(270, 0, 0),
                        new Vector3(270, 0, 270),
                        new Vector3(270, 90, 180),
                        new Vector3(270, 90, 270),
                        new Vector3(270, 180, 90),
                        new Vector3(270, 180, 180),
                    },
                    // 上方向の180の倍数以下 × 右の90の倍数以下(2x2x2キューブを考え、8つのそれぞれの目線から見える右の面分の位置)
                    new List<Vector3>() {
                        new Vector3(0, 0, 90),
                        new Vector3(0, 180, 0),
                        new Vector3(0, 270, 0),
                        new Vector3(0, 270, 90),
                        new Vector3(180, 0, 180),
                        new Vector3(180, 90, 180),
                        new Vector3(180, 90, 270),
                        new Vector3(180, 180, 270),
                        new Vector3(270, 0, 90),
                        new Vector3(270, 0, 180),
                        new Vector3(270, 90, 0),
                        new Vector3(270, 90, 90),
                        new Vector3(270, 180, 0),
                        new Vector3(270, 180, 270),
                        new Vector3(270, 270, 180),
                        new Vector3(270, 270, 270),
                    },
                    // 上方向の180の倍数以下 × 正面の90の倍数以下(2x2x2キューブを考え、8つのそれぞれの目線から見える正面の面分の位置)
                    new List<Vector3>() {
                        new Vector3(0, 0, 180),
                        new Vector3(0, 180, 270),
                        new Vector3(0, 270, 180),
                        new Vector3(0, 270, 270),
                        new Vector3(90, 0, 90),
                        new Vector3(90, 0, 180),
                        new Vector3(90, 90, 180),
                        new Vector3(90, 90, 270),
                        new Vector3(90, 180, 0),
                        new Vector3(90, 180, 270),
                        new Vector3(90, 270, 0),
                        new Vector3(90, 270, 90),
                        new Vector3(180, 0, 90),
                        new Vector3(180, 90, 0),
                        new Vector3(180, 90, 90),
                        new Vector3(180, 180, 0),
                    },
                    // 正面の90の倍数以下 × 右の90の倍数以下(2x2x2キューブを考え、8つのそれぞれの目線から見える右側の面分の位置)
                    new List<Vector3>() {
                        new Vector3(0, 0, 270),
                        new Vector3(0, 90, 180),
                        new Vector3(0, 90, 270),
                        new Vector3(0, 180, 180),
                        new Vector3(90, 0, 0),
                        new Vector3(90, 0, 270),
                        new Vector3(90, 90, 0),
                        new Vector3(90, 90, 90),
                        new Vector3(90, 180, 90),
                        new Vector3(90, 180, 180),
                        new Vector3(90, 270, 180),
                        new Vector3(90, 270, 270),
                        new Vector3(180, 0, 0),
                        new Vector3(180, 180, 90),
                        new Vector3(180, 270, 0),
                        new Vector3(180, 270, 90),
                    },
                }
        	}, ////////// * END * ////////////
    	};

        /// <summary>
        /// GameControl and MapControl are read from this same GameObject, so both must sit beside
        /// this component. The target array has a fixed 0xc8 entries, and a stage counts as clear
        /// only after that many results.
        /// </summary>
        void Awake () {
            m_gameControl = GetComponent<GameControl>();
            m_mapControl = GetComponent<MapControl>();
            m_clearRotation = new Vector3[0xc8];
        }

        /// <summary>
        /// Must be called before Reset, Check or FindNearestTargetRotation, since all of them read
        /// this object's name, and the clear test also reads its rotation.
        /// </summary>
        public void SetRotateTarget(GameObject target) {
            m_rotateTarget = target;
        }

        /// <summary>
        /// The counter advances before GameControl is told the outcome, whether the match succeeded
        /// or not. Unless Reset runs, the next Check is judged against the following entry.
        /// </summary>
        public void Check () {
            if(NearEnoughtToClear()) {
                m_count++;
                m_gameControl.TargetClear();
            } else {
                m_count++;
                m_gameControl.TargetFailed();
            }
        }
        /// <summary>
        /// Counts the current target as cleared without looking at the rotation.
        /// </summary>
        public void ForceTargetClear () {
            m_count++;
            m_gameControl.TargetClear();
        }
        /// <summary>
        /// Moves past the current target the same way and reports it as skipped.
        /// </summary>
        public void TargetSkip () {
            m_count++;
            m_gameControl.TargetSkip();
        }
        /// <summary>
        /// True once every entry of m_clearRotation has been cleared, failed or skipped. Reset
        /// makes it false again by zeroing the counter.
        /// </summary>
        public bool IsStageClear () {
            return (m_clearRotation.Length == m_count);
        }

        /// <summary>
        /// After the last target this returns (0,0,0) instead of reading past the end of the array.
        /// </summary>
        public Vector3 GetClearRotation () {
            if(IsStageClear()) {
                return new Vector3(0,0,0);
            }
            return m_clearRotation [m_count];
        }

        /// <summary>
        /// Replaces the current target with the previous one turned a further 90 degrees about y;
        /// for example, a previous (90,180,0) gives (90,270,0). Needs m_count to be at least 1 and
        /// below the array length, since it reads index m_count - 1 and writes index m_count.
        /// </summary>
        public void SetFeverRotation () {
            m_clearRotation [m_count] = m_clearRotation [m_count - 1] + new Vector3(0, 90, 0);
        }

        /// <summary>
        /// Rewinds the counter and refills every slot. Listed objects take the first entry of a
        /// random group from their table. Any other object gets x and y each picked from 0, 90, 180
        /// or 270 with z at 0; for example, Range results 1 and 3 give (90,270,0).
        /// </summary>
        public void Reset () {
            m_count = 0;
            Vector3 ran;
            // Unity appends "(Clone)" to the names of instantiated copies, so the suffix is
            // removed to let clones match the listed names. An index of -1 selects the random
            // path.
            var index = Array.IndexOf(m_simpleCubeNames, m_rotateTarget.name.Replace("(Clone)", string.Empty));
            for (int i = 0; i < m_clearRotation.Length; i++) {
                if (index >= 0) {
                    var dataList = m_simpleClearRotations[m_simpleCubeNames[index]];
                    int r = UnityEngine.Random.Range(0, dataList.Count);
                    ran = dataList[r][0];
                }
                else {
                    ran = new Vector3(UnityEngine.Random.Range(0, 4) * 90, UnityEngine.Random.Range(0, 4) * 90, 0);
                }

                // The && parts bind first. The first slot accepts any non-zero draw, and later
                // slots need a Euler-space distance above 10 from the previous target. On
                // rejection, i steps back so the same slot is drawn again, which means two
                // consecutive targets are never equal.
                if (i == 0 && ran != new Vector3(0, 0, 0) || i != 0 && Vector3.Distance(ran, m_clearRotation[i-1]) > 10f) {
                    m_clearRotation[i] = ran;
                } else {
                    i--;
                }
            }
        }

        /// <summary>
        /// For listed objects, each group is scanned with every entry combined with the map's start
        /// rotation. A group succeeds once some entry lies within ClearEase of the current target
        /// and some entry, the same one or another, lies within ClearEase of the object's actual
        /// rotation. Both flags reset for every group, so the two matches must come from one group.
        /// Other objects must be within ClearEase of the target directly.
        /// </summary>
        private bool NearEnoughtToClear () {
            var index = Array.IndexOf(m_simpleCubeNames, m_rotateTarget.name.Replace("(Clone)", string.Empty));
            if (index >= 0) {
                foreach (var datas in m_simpleClearRotations[m_simpleCubeNames[index]]) {
                    bool clearflg = false;
                    bool flg= false;
                    foreach (var item in datas) {
                        // StartRotation is applied on the left, so table entries are read relative
                        // to the map's starting orientation, while the target itself is compared
                        // without it.
                        if (Quaternion.Angle(m_mapControl.StartRotation() * Quaternion.Euler(item), Quaternion.Euler(GetClearRotation())) < ClearEase) {
                            clearflg = true;
                        }
                        if (Quaternion.Angle(m_mapControl.StartRotation() * Quaternion.Euler(item), m_rotateTarget.transform.rotation) < ClearEase) {
                            flg = true;
                        }
                        // Tested after every entry, so the scan stops as soon as both matches are
                        // found in this group.
                        if (clearflg && flg) {
                            return true;
                        }
                    }
                }
                // No single group held both the target and the current pose.
                return false;
            }
            return Quaternion.Angle(m_rotateTarget.transform.rotation, Quaternion.Euler(GetClearRotation())) < ClearEase;
        }

        /// <summary>
        /// Given a target that appears in one of the listed object's groups, returns the member of
        /// that group closest to g_from by the per-axis measure below; the first group containing
        /// it wins. Targets found in no group, and targets of unlisted objects, come back
        /// unchanged.
        /// </summary>
        public Vector3 FindNearestTargetRotation(Vector3 g_from, Vector3 g_target) {
            var index = Array.IndexOf(m_simpleCubeNames, m_rotateTarget.name.Replace("(Clone)", string.Empty));
            if (index >= 0) {
                foreach (var datas in m_simpleClearRotations[m_simpleCubeNames[index]]) {
                    if (datas.Contains(g_target)) {
                        return FindNearestTargetRotationInList(g_from, datas);
                    }
                }
                return g_target;
            }
            return g_target;
        }

        /// <summary>
        /// Linear scan that keeps the smallest distance. The list must not be empty, because entry
        /// 0 seeds the search, and on a tie the earlier entry stays because the comparison is
        /// strict.
        /// </summary>
        private Vector3 FindNearestTargetRotationInList(Vector3 g_from, List<Vector3> g_list) {
            var nearestRotation = g_list[0];
            var distance = DistanceBetween2Rotation(g_from, g_list[0]);
            for (int i = 1, count = g_list.Count; i < count; i++) {
                var dis = DistanceBetween2Rotation(g_from, g_list[i]);
                if (dis < distance) {
                    nearestRotation = g_list[i];
                    distance = dis;
                }
            }
            return nearestRotation;
        }

        /// <summary>
        /// Sums the absolute per-axis differences of two Euler triples, but a gap above 200 on any
        /// axis counts as 90, so 0 against 270 is one quarter turn. From (0,0,0) to (270,90,0): x
        /// gives 270, capped to 90, y gives 90 and z gives 0, for a total of 180. A gap of exactly
        /// 180 stays 180.
        /// </summary>
        private float DistanceBetween2Rotation(Vector3 g_from, Vector3 g_to) {
            var absd = 0f;
            var dis = 0f;
            dis = Mathf.Abs(g_from.x - g_to.x);
            dis = dis > 200 ? 90 : dis;
            absd += dis;
            dis = Mathf.Abs(g_from.y - g_to.y);
            dis = dis > 200 ? 90 : dis;
            absd += dis;
            dis = Mathf.Abs(g_from.z - g_to.z);
            dis = dis > 200 ? 90 : dis;
            absd += dis;
            return absd;
        }

        /// <summary>
        /// Raw per-axis difference between the object's Euler angles and the current target, with
        /// no wrap-around, so 350 against 0 gives 350.
        /// </summary>
        private Vector3 GetDiffRotation () {
            return m_rotateTarget.transform.eulerAngles - GetClearRotation();
        }

        /// <summary>
        /// Index of the current target in m_clearRotation. Reset sets it to zero, and each result
        /// call advances it by one.
        /// </summary>
        private int m_count;
        private MapControl m_mapControl;
        private GameControl m_gameControl;

        /// <summary>
        /// Delegate type for parameterless methods that return an IEnumerator, the shape Unity
        /// coroutines use.
        /// </summary>
        public delegate IEnumerator IEAction ();

    }
}
