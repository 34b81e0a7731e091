namespace FISH {
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// A looping script of fishState steps, shared by the fish of a group; m_index is the step the
    /// fish being run is on (its current state) and wraps back to 0 after the last one.
    /// </summary>
    public class fishPath {
        private int m_ref;
        private int m_index;
        public ArrayList m_listState = new ArrayList();
        public fishPath() {
            m_index = 0;
            m_ref = 0;
            m_listState.Clear();
        }

        /// <summary>
        /// The new state goes to the front and runs at once, so any step that was running is pushed
        /// back one place.
        /// </summary>
        public void insertStateRun(fish fishs, fishState state) {
            m_index = 0;
            m_listState.Insert(0, state);
            fishs.changeState((fishState) m_listState[m_index]);
            fishs.m_curState = (fishState) m_listState[m_index];
        }

        public void pushFishState(fishState state) {
            m_listState.Add(state);
        }

        public void run(fish fishs) {
            if (m_listState.Count <= 0) {
                return;
            }

            m_index = Mathf.Max(0, m_listState.IndexOf(fishs.m_curState));
            fishState state = (fishState) m_listState[m_index];
            fishs.m_stateFrame++;
            state.run(fishs);
            // A step ends when the fish's frame count reaches m_runFrame; with only one step it is
            // restarted instead of advanced.
            if (fishs.m_stateFrame >= state.m_runFrame) {
                if (1 < m_listState.Count) {
                    // A one-shot step is dropped from the list; the next step slides into the same
                    // index, so m_index is not advanced.
                    if (state.m_bDelete) {
                        state.m_use = 0;
                        m_listState.Remove(state);
                        if (m_index >= m_listState.Count) {
                            m_index = 0;
                        }
                    } else {
                        m_index++;
                        if (m_index >= m_listState.Count) {
                            m_index = 0;
                        }
                    }
                }
                // changeState is called even when the index did not move, which restarts a single
                // remaining step.
                fishs.changeState((fishState) m_listState[m_index]);
            }
        }

        public int getRef() {
            return m_ref;
        }

        public void addRef() {
            m_ref++;
            m_index = 0;
        }

        /// <summary>
        /// Releases one fish's reference; when the last is released every state is marked unused
        /// and the list emptied.
        /// </summary>
        public void delRef() {
            m_ref--;
            if (0 < m_ref) {
                return;
            }
            m_index = 0;
            if (0 < m_listState.Count) {
                for (int i = m_listState.Count - 1; i >= 0; i--) {
                    fishState state = (fishState) m_listState[i];
                    state.m_use = 0;
                    m_listState.Remove(state);
                }
                m_listState.Clear();
            }
        }
    }
}
