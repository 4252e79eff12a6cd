/*
 * Helpers for the settings code: a one-shot timer, a Json.NET creation converter and a converter
 * between a Record and a JSON list of key/value pairs. The timer waits dueTime on Task.Delay, then
 * calls the callback with its state. SettingsCreator hands Json.NET an existing Settings object,
 * so deserializing fills it in place. The record converter pairs fields in order: each even index
 * is a key, the next odd one its value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Utility.PrxCom;

namespace Proxy.Mono.Host.PhSettings
{
    internal sealed class Timer : CancellationTokenSource, IDisposable
    {
        internal Timer(TimerCallback callback, object state, Int32 dueTime, Int32 period)
        {
            // The callback runs once, on the thread that ends the delay, and only if the delay
            // completed rather than being cancelled through Token.
            Task.Delay(dueTime, Token).
            ContinueWith((t, s) =>
            {
                var tuple = (Tuple<TimerCallback, Object>)s;
                tuple.Item1(tuple.Item2);
            }, Tuple.Create(callback, state),
            CancellationToken.None,
            TaskContinuationOptions.ExecuteSynchronously | TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default);
        }

        /// <summary>
        /// Cancelling before dueTime skips the callback; after it, nothing changes.
        /// </summary>
        public void Dispose() { Cancel(); }
    }

    public class SettingsCreator : CustomCreationConverter<Settings>
    {
        private Settings instance_;
        public SettingsCreator(Settings instance)
        {
            instance_ = instance;
        }
        /// <summary>
        /// Every call returns the same instance, whatever objectType is.
        /// </summary>
        public override Settings Create(Type objectType)
        {
            return instance_;
        }
    }


    public class KeyValueList<TKey, TValue> : List<KeyValuePair<TKey, TValue>>
    {
        public void Add(TKey key, TValue value)
        {
            Add(new KeyValuePair<TKey, TValue>(key, value));
        }
    }

    public class ConvertRecordToFieldArray : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(byte[]) == objectType;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Pairs become fields in order: [{Key:"a",Value:"1"}] gives field 0 "a" and field 1
            // "1".
            var p = (KeyValueList<string, string>)serializer.Deserialize(reader, typeof(KeyValueList<string, string>));
            Record r = new Record();
            uint i = 0;
            foreach (var item in p)
            {
                r.AddField(i++, item.Key);
                r.AddField(i++, item.Value);
            }
            return r;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            KeyValueList<string, string> p = new KeyValueList<string, string>();
            Record r = (Record)value;
            r.GetNumFields();

            uint i = 0;
            string key;
            // A key with no field after it is dropped: fields "a","1","b" write only the pair a=1.
            while (r.GetField(i++, out key))
            {
                string val;
                if (r.GetField(i++, out val))
                    p.Add(key, val);
            }
            serializer.Serialize(writer, p);
        }
    }
}
