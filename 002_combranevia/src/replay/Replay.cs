/*
 * Records and plays back a set of IReplayable elements, keeping one Record per element in the list
 * it extends, plus a dictionary from element to Record. The owner must call Update every frame.
 * The state set by Record, Play, PlayReverse, Pause, Stop or Reset decides what that call does. In
 * recording it samples each Record at the record rate. In playback it moves a play head and passes
 * its position, as a fraction of the recorded time, to each Record's Play. In Pause and the idle
 * and end states, Update does nothing.
 */
using System.Collections.Generic;
using com.branevia.system.collections.generic;
using UnityEngine;

namespace com.branevia.replay
{
    public class Replay : XList<Record>
    {
        #region Attributes

        public ReplayState state;
        public int playFPS;
        public int recordFPS;
        public int frameCount;
        public int recordCount;
        public float playTime;
        public float recordTime;
        public float secondPerPlayFrame;
        public float secondPerRecordFrame;
        public float speed;
        
        private float record_frame;
        private float play_frame;
        /// <summary>
        /// Maps an element to its Record so Remove can find it. Adding the same element again keeps
        /// both Records in the list but points the entry at the newer one, and Remove leaves the
        /// entry in place.
        /// </summary>
        private Dictionary<IReplayable, Record> lookup;

        #endregion

        #region Constructor

        public Replay(int p_framerate, int p_duration, int p_rec_framerate, int p_element_count) : 
                            base(p_element_count)
        {
            init(p_framerate, p_duration, p_rec_framerate, p_element_count);
        }
        public Replay(int p_framerate, int p_duration, int p_rec_framerate) : base(50)
        {
            init(p_framerate, p_duration, p_rec_framerate, 50);
        }

        public Replay(int p_framerate, int p_duration) : base(50)
        {
            // The shorter constructors reserve room for 50 elements, and this one also uses a
            // record rate of 31 frames per second.
            init(p_framerate, p_duration, 31, 50);
        }

        private void init(int p_framerate, int p_duration, int p_rec_framerate, int p_element_count)
        {
            playFPS = p_framerate;
            secondPerPlayFrame = 1.0f / p_framerate;
            secondPerRecordFrame = 1.0f / p_rec_framerate;
            recordFPS = p_rec_framerate;
            // This is the buffer length of each Record in samples: a 10-second duration at 31 fps
            // gives 310.
            frameCount = p_duration * recordFPS;
            lookup = new Dictionary<IReplayable, Record>(p_element_count);

            recordCount = 0;
            speed = 1.0f;
            playTime = 0;
            recordTime = 0.0f;
            record_frame = 0;
            play_frame = 0;

            state = ReplayState.IDLE;
        }

        #endregion

        #region General Methods

        public void Add(IReplayable p_node)
        {
            Record rec = new Record(p_node, frameCount);
            lookup[p_node] = rec;
            base.Add (rec);
        }

        public void Remove(IReplayable p_node)
        {
            // Throws KeyNotFoundException for an element that was never added.
            base.Remove (lookup[p_node]);
        }

        public void Play()
        {
            state = ReplayState.PLAY;
        }

        public void PlayReverse()
        {
            state = ReplayState.REVERSE;
        }

        public void Pause()
        {
            state = ReplayState.PAUSE;
        }

        public void Stop()
        {
            playTime = 0;
            state = ReplayState.IDLE;
        }

        public void Record()
        {
            state = ReplayState.REC;
        }

        public void Reset()
        {
            recordTime = 0;
            recordCount = 0;
            playTime = 0;

            for(int i = 0; i < base.Count; i++)
            {
                Record rec = base[i];
                rec.Reset();
            }
            state = ReplayState.IDLE;
        }

        public void Update()
        {
            float deltatime = Time.deltaTime;
            switch(state)
            {
                case ReplayState.PLAY:
                    play_frame += deltatime;
                    // At most one play step is taken per call, so a frame longer than one play
                    // frame leaves the excess in play_frame for later calls. speed scales how much
                    // recorded time each step covers.
                    if(play_frame >= secondPerPlayFrame)
                    {
                        play_frame -= secondPerPlayFrame;
                        playTime += secondPerPlayFrame * speed;
                    }
                    if(playTime >= recordTime)
                    {
                        playTime = recordTime;
                        state = ReplayState.PLAY_END;
                    }
                    // Example: with 5 s recorded and the play head at 2.5 s, each Record plays at
                    // 0.5. A recording no longer than one record frame plays at 0.
                    float ratio = recordTime <= secondPerRecordFrame ? 0 : playTime / recordTime;
                    if(recordCount > 0)
                    {
                        for(int i = 0; i < base.Count; i++)
                        {
                            Record rec = base[i];
                            rec.Play(ratio);
                        }
                    }
                    break;
                case ReplayState.REVERSE:
                    play_frame += deltatime;
                    if(play_frame >= secondPerPlayFrame)
                    {
                        play_frame -= secondPerPlayFrame;
                        playTime -= secondPerPlayFrame * speed;
                    }
                    if(playTime <= 0)
                    {
                        playTime = 0;
                        state = ReplayState.REVERSE_END;
                    }
                    if(recordCount > 0)
                    {
                        for(int i = 0; i < base.Count; i++)
                        {
                            Record rec = base[i];
                            rec.Play(playTime / (recordTime));
                        }
                    }
                    break;
                case ReplayState.REC:
                    // rt is the longest recordable time, frameCount record frames. recordTime
                    // stops there, though Rec is still called on every due sample.
                    float rt = frameCount * secondPerRecordFrame;
                    recordTime += deltatime;
                    if(recordTime >= rt)
                    {
                        recordTime = rt;
                    }
                    record_frame += deltatime;

                    // At 31 fps a sample is due about every 0.032 s, so at 60 game frames per
                    // second roughly every second Update takes one. recordCount counts samples up
                    // to frameCount.
                    if(record_frame >= secondPerRecordFrame)
                    {
                        record_frame -= secondPerRecordFrame;

                        for(int i = 0; i < base.Count; i++)
                        {
                            Record rec = base[i];
                            rec.Rec();
                        }
                        recordCount++;
                        if(recordCount >= frameCount)
                        {
                            recordCount = frameCount;
                        }
                    }
                    break;
            }
        }
        #endregion
    }
}
