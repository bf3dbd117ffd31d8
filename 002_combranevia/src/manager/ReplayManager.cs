/*
 * Drives recording and playback for a set of IReplayable objects, using static state that Update
 * advances once per frame. Initialize must run first: it sets the frame budget and builds the
 * Record list and the lookup that Add and Remove use. In REC state, Update calls Rec on every
 * Record at the record rate and counts the captured frames. In PLAY and REVERSE, Update moves
 * playTime through the recorded span and passes each Record a 0..1 ratio of playTime to
 * recordTime. The state setters only switch modes; Update does the work.
 */
using System.Collections.Generic;

using UnityEngine;

using com.branevia.system.collections.generic;
using com.branevia.replay;

namespace com.branevia.manager
{
	public class ReplayManager
	{
        /// <summary>
        /// Update acts only in PLAY, REVERSE and REC. Any other state makes it do nothing.
        /// </summary>
        public static ReplayState state;
        public static int playFPS;
        public static int recordFPS;
        /// <summary>
        /// Maximum number of recorded frames: duration times the record rate.
        /// </summary>
        public static int frameCount;
        public static int recordCount;
        public static float playTime;
        public static float recordTime;
        public static float secondPerPlayFrame;
        public static float secondPerRecordFrame;
        /// <summary>
        /// Playback multiplier, 1 after init. It scales the size of each playTime step, not how
        /// often steps happen.
        /// </summary>
        public static float speed;

        /// <summary>
        /// record_frame and play_frame hold time carried over since the last step. Update subtracts
        /// one frame period from them each time they reach it.
        /// </summary>
        private static float record_frame;
        private static float play_frame;

        private static XList<Record> replayList;
        private static Dictionary<IReplayable, Record> lookup;
        
        public static void Initialize(int p_framerate, int p_duration, int p_rec_framerate, int p_element_count)
        {
            init(p_framerate, p_duration, p_rec_framerate, p_element_count);
        }

        public static void Initialize(int p_framerate, int p_duration, int p_rec_framerate)
        {
            init(p_framerate, p_duration, p_rec_framerate, 50);
        }

        public static void Initialize(int p_framerate, int p_duration)
        {
            // Defaults to 31 recorded frames per second and room for 50 elements.
            init(p_framerate, p_duration, 31, 50);
        }

        private static void init(int p_framerate, int p_duration, int p_rec_framerate, int p_element_count)
        {
            playFPS = p_framerate;
            secondPerPlayFrame = 1f / p_framerate;
            secondPerRecordFrame = 1f / p_rec_framerate;
            recordFPS = p_rec_framerate;
            // Example: a duration of 10 at 31 frames per second gives 310 frames.
            frameCount = p_duration * recordFPS;
            replayList = new XList<Record>(p_element_count);
            lookup = new Dictionary<IReplayable, Record>(p_element_count);
            recordCount = 0;
            speed = 1f;
            playTime = 0;
            recordTime = 0;
            record_frame = 0;
            play_frame = 0;
            state = ReplayState.IDLE;
        }

        public static void Add(IReplayable p_node)
        {
            // Each Record gets the frame budget from the last Initialize, which must have run so
            // the list and lookup exist. Adding the same node again replaces its lookup entry but
            // appends a second Record.
            Record r = new Record(p_node, frameCount);
            lookup[p_node] = r;
            replayList.Add(r);
        }

        public static void Remove(IReplayable p_node)
        {
            // The node must have been added, or the lookup indexer throws KeyNotFoundException.
            // Only the list entry is removed; the lookup keeps its Record.
            replayList.Remove(lookup[p_node]);
        }

        public static void Play()
        {
            state = ReplayState.PLAY;
        }
        public static void PlayReverse()
        {
            state = ReplayState.REVERSE;
        }
        public static void Pause()
        {
            state = ReplayState.PAUSE;
        }
        public static void Stop()
        {
            // Keeps the recording and only returns the playback position to the start.
            playTime = 0;
            state = ReplayState.IDLE;          
        }
        public static void Record()
        {
            state = ReplayState.REC;
        }
        public static void Reset()
        {
            recordTime = 0;
            recordCount = 0;
            playTime = 0;

            for (int i = 0; i < replayList.Count; i++)
            {
                // Each Record is reset as well, so the next recording starts from frame zero.
                replayList[i].Reset();
            }
            state = ReplayState.IDLE;
        }

        public static void PlayAtTime(float ratio)
        {
            // Scrubbing pauses playback, so Update does not move playTime away from the chosen
            // position.
            state = ReplayState.PAUSE;
            ratio = Mathf.Clamp(ratio, 0f, 1f);
            // Example: with 8 seconds recorded, a ratio of 0.25 puts playTime at 2 seconds.
            playTime = recordTime * ratio;
         
            // With no frames recorded, the Records are left untouched.
            if (recordCount > 0)
            {
                for (int i = 0; i < replayList.Count; i++)
                {
                    replayList[i].Play(ratio);
                }
            }            
        }

        public static void Update()
        {
            float dt = Time.deltaTime;

            float nRatio; 
            switch (state)
            {
          
                case ReplayState.PLAY:
                    // Real frame time accumulates until one play period has passed. Update takes
                    // at most one step even when dt spans several periods, so steps never come
                    // faster than the game's frame rate.
                    play_frame += dt;
                    if (play_frame >= ReplayManager.secondPerPlayFrame)
                    {
                        play_frame -= ReplayManager.secondPerPlayFrame;
                        // Example: playFPS 30 and speed 2 move playTime by about 0.067 seconds per
                        // step.
                        ReplayManager.playTime += ReplayManager.secondPerPlayFrame * speed;
                    }

                    if (ReplayManager.playTime >= ReplayManager.recordTime)
                    {
                        ReplayManager.playTime = ReplayManager.recordTime;
                        // Reaching the end switches to PLAY_END, so later Updates stop advancing.
                        // This frame still plays the final ratio of 1.
                        ReplayManager.state = ReplayState.PLAY_END;
                    }

                    // A recording no longer than one record period maps to ratio 0. This also
                    // keeps the division away from a zero recordTime.
                    nRatio = (recordTime <= secondPerRecordFrame) ? 0f : (ReplayManager.playTime / ReplayManager.recordTime);

                    if (ReplayManager.recordCount > 0)
                    {

                        for (int i = 0; i < replayList.Count; i++)
                        {
                            replayList[i].Play(nRatio);
                        }
                    }
                    break;

                case ReplayState.REVERSE:
                    play_frame += dt;
                    if (play_frame >= ReplayManager.secondPerPlayFrame)
                    {
                        play_frame -= ReplayManager.secondPerPlayFrame;
                        ReplayManager.playTime -= ReplayManager.secondPerPlayFrame * speed;
                    }

                    if (ReplayManager.playTime <= 0)
                    {
                        ReplayManager.playTime = 0;
                        // Clamped at 0 and switched to REVERSE_END. For a nonzero recordTime, the
                        // ratio sent below is then 0.
                        ReplayManager.state = ReplayState.REVERSE_END;
                    }

                    if (ReplayManager.recordCount > 0)
                    {

                        for (int i = 0; i < replayList.Count; i++)
                        {
                            replayList[i].Play(ReplayManager.playTime / ReplayManager.recordTime);
                        }
                    }
                    break;

                case ReplayState.REC:
                    // Cap on recording length in seconds: frameCount record periods. Example: 310
                    // frames at 1/31 s is 10 s.
                    float total_dt = frameCount * secondPerRecordFrame;
                    recordTime += dt;
                    if (recordTime >= total_dt)
                    {
                        recordTime = total_dt;
                    }
                    record_frame += dt;
                    // As in playback, Update captures at most one frame per call.
                    if (record_frame >= ReplayManager.secondPerRecordFrame)
                    {
                        record_frame -= ReplayManager.secondPerRecordFrame;
                        
                        for (int i = 0; i < replayList.Count; i++)
                        {
                            replayList[i].Rec();
                        }
                        recordCount++;
                        // recordCount stops at frameCount, but Rec is still called every period
                        // for as long as the state stays REC.
                        if (recordCount >= ReplayManager.frameCount)
                        {
                            recordCount = ReplayManager.frameCount;                            
                        }
                    }
                    break;

                default:
                    break;
            }            
        }

	}
}
