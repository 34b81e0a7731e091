/*
 * Keeps loose fish in m_fishPoolList and child fishGroup objects in m_fishGroupList, and drives
 * both once per frame through render. init must supply the fishManager before any clear, render or
 * removal call, since those delete fish through it. Fish are deleted through the manager when
 * their own render returns a positive value or their config is no longer in use, and groups are
 * dropped when their render returns 1. The class also looks fish up by net id or picks a random
 * on-screen fish above an id floor.
 */
namespace FISH {
    using System;
    using System.Collections;
    using UnityEngine;

    public class fishPool {
        public ArrayList m_fishPoolList = new ArrayList();
        public ArrayList m_fishGroupList = new ArrayList();
        private fishManager fm;
        private System.Random rand;
        private bool bOrder = false;

        public fishPool() {
            m_fishPoolList.Clear();
            m_fishGroupList.Clear();
            // Seeded from the current millisecond (0 to 999), so two pools made in the same
            // millisecond draw the same start indices.
            rand = new System.Random(System.DateTime.Now.Millisecond);
        }

        public fishGroup newFishGroup() {
            fishGroup group = new fishGroup();
            group.m_use = true;
            m_fishGroupList.Add(group);
            return group;
        }

        public void init(fishManager manager) {
            fm = manager;
        }

        /// <summary>
        /// Deletes every loose fish through the manager, then resets and clears every group,
        /// leaving both lists empty.
        /// </summary>
        public virtual void clearAllFish() {
            for (int i = 0; i < m_fishPoolList.Count; i++) {
                fish fishs = (fish) m_fishPoolList[i];
                fm.deleteFish(fishs);
            }
            m_fishPoolList.Clear();
            for (int j = 0; j < m_fishGroupList.Count; j++) {
                fishGroup group = (fishGroup) m_fishGroupList[j];
                group.m_use = false;
                group.clearAllFish();
            }
            m_fishGroupList.Clear();
        }

        /// <summary>
        /// Unlike clearAllFish, this skips locked fish and fish whose box2d is disabled, keeps the
        /// list entries, and leaves the groups in m_fishGroupList.
        /// </summary>
        public virtual void clearAllFish2() {
            for (int i = 0; i < m_fishPoolList.Count; i++) {
                fish fish = (fish) m_fishPoolList[i];
                if (!fish.m_bLock && fish.m_fishConfig.box2d.enabled) {
                    fm.deleteFish(fish);
                }
            }
            for (int i = 0; i < m_fishGroupList.Count; i++) {
                fishGroup group = (fishGroup) m_fishGroupList[i];
                group.clearAllFish2();
            }
        }

        /// <summary>
        /// Removes every entry equal to pFish; the i-- after each removal keeps the loop on the
        /// element that shifted into slot i.
        /// </summary>
        public void removePoolFish(fish pFish) {
            for (int i = 0; i < m_fishPoolList.Count; i++) {
                fish fish = (fish) m_fishPoolList[i];
                if (fish == pFish) {
                    fm.deleteFish(fish);
                    m_fishPoolList.Remove(m_fishPoolList[i]);
                    i--;
                }
            }
        }

        /// <summary>
        /// Returns 1 once no loose fish remain and 0 otherwise; groups do not affect the result.
        /// </summary>
        public virtual int render() {
            int result = 0;
            for (int i = 0; i < m_fishPoolList.Count; i++) {
                fish fish = (fish) m_fishPoolList[i];
                if (fish.m_fishConfig.m_use) {
                    result = fish.render();
                    if (result > 0) {
                        fm.deleteFish(fish);
                        m_fishPoolList.Remove(m_fishPoolList[i]);
                        i--;
                    }
                } else {
                    fm.deleteFish(fish);
                    fish.delete();
                    m_fishPoolList.Remove(fish);
                    i--;
                }
            }
            for (int i = 0; i < m_fishGroupList.Count; i++) {
                fishGroup group = (fishGroup) m_fishGroupList[i];
                if (group.render() == 1) {
                    group.m_use = false;
                    m_fishGroupList.Remove(group);
                    i--;
                }
            }
            if (0 < m_fishPoolList.Count) {
                return (0);
            }
            return 1;
        }

        /// <summary>
        /// A null fish is returned unchanged and not added.
        /// </summary>
        public fish addFish(fish fishs, bool canOffscreen) {
            if (null != fishs) {
                fishs.m_group = this;
                fishs.m_canOffScreen = canOffscreen;
                m_fishPoolList.Add(fishs);
            }
            return fishs;
        }

        public fish getBigLiveFish(int minId, Camera mainCamera) {
            int startIndex = 0;
            fish liveFish;
            // Random.Range with int bounds excludes the upper bound, so with minId 10 the floor is
            // 10 to 14.
            int idFloor = minId + UnityEngine.Random.Range(0, 5);
            if (fm != null) {
                // The scan runs from this random index to the end without wrapping, so fish before
                // it are not considered; an empty list gives 0 and no loop.
                startIndex = rand.Next(0, m_fishPoolList.Count);
                for (int i = startIndex; i < m_fishPoolList.Count; i++) {
                    liveFish = (fish) m_fishPoolList[i];
                    Vector3 pos = mainCamera.WorldToViewportPoint(liveFish.m_pos);
                    // The viewport test is strict, so a fish exactly on a screen edge is not
                    // picked.
                    if (pos.x < 1 && pos.x > 0 && pos.y < 1 && pos.y > 0 && liveFish.m_fishConfig.ID >= idFloor && liveFish.m_fishConfig.box2d.enabled) {
                        return liveFish;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first fish with this netId whose box2d is enabled, or null.
        /// </summary>
        public fish getFishWithNetId(int netId) {
            fish fish = null;
            for (int i = 0; i < m_fishPoolList.Count; i++) {
                fish = (fish) m_fishPoolList[i];
                if (fish.m_fishConfig.netId == netId && fish.m_fishConfig.box2d.enabled) {
                    return fish;
                }
            }
            return null;
        }
    }
}
