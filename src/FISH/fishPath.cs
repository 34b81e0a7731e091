namespace FISH {
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// A looping script of fishState steps for one fish; m_index is the step now running and wraps
    /// back to 0 after the last one.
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
        public void insertStateRun(fish fishs, fishState fishStates) {
            m_index = 0;
            m_listState.Insert(0, fishStates);
            fishs.changeState((fishState) m_listState[m_index]);
            fishs.m_curState = (fishState) m_listState[m_index];
        }

        public void pushFishState(fishState fishStates) {
            m_listState.Add(fishStates);
        }

        public void run(fish fishs) {
            if (m_listState.Count <= 0) {
                return;
            }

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
        /// Every state is marked unused and the list emptied; the final Clear catches the entries
        /// the remove loop skips as the list shrinks.
        /// </summary>
        public void delRef() {
            m_ref = 0;
            m_index = 0;
            if (0 < m_listState.Count) {
                for (int i = 0; i < m_listState.Count; i++) {
                    fishState state = (fishState) m_listState[i];
                    state.m_use = 0;
                    m_listState.Remove(state);
                }
                m_listState.Clear();
            }
        }
    }
}
