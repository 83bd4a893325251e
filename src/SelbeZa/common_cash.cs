/*
 * Keeps objects in memory under a string key, each with an expiry time, for callers on several
 * threads. set_item stores an entry and replaces any entry with the same key. get_data finds a
 * live entry and can mark it protected until protect_rel releases it. Removal runs on a task that
 * waits for protection to be released. The caller waits only a bounded time and, when the delete
 * is forced, removes the entry anyway. Expired entries are removed by expire_delete, and also
 * without force while get_item searches, and exceptions are swallowed throughout.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

namespace SelbeZa
{
    class common_cash
    {
        public class Item
        {
            public string ident_info;
            public object data;
            public DateTime expire_time;
            /// <summary>
            /// Set when get_item hands the entry out with protection and cleared by protect_rel. A
            /// forced delete waits for it to clear; an unforced one leaves the entry in place.
            /// </summary>
            public bool protect_flg = false;
            /// <summary>
            /// Set as soon as deletion starts and never cleared. get_item stops handing the entry
            /// out even if an unforced delete leaves it in the list.
            /// </summary>
            public bool delete_flg = false;

            public Item(string ident_info, object data, DateTime expire_time)
            {
                this.ident_info = ident_info;
                this.data = data;
                this.expire_time = expire_time;
            }

            /// <summary>
            /// Empties the data only when it is a List of common_compress.File_Data; other data is
            /// left as it is. A null data makes GetType throw, and the catch absorbs it.
            /// </summary>
            public void Clear()
            {
                try
                {
                    if (data.GetType() == typeof(List<common_compress.File_Data>))
                    {
                        List<common_compress.File_Data> file_Datas = (List<common_compress.File_Data>)data;
                        if (file_Datas != null)
                        {
                            file_Datas.Clear();
                            file_Datas = null;
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Default lifetime of an entry in milliseconds, used when set_item gets no positive
        /// valid_time.
        /// </summary>
        private int valid_interval = 5000;
        /// <summary>
        /// Milliseconds a caller waits for a delete or lookup task before giving up on it.
        /// </summary>
        private int exec_wait = 100;
        private List<Item> Items = new List<Item>();

        public common_cash(int valid_time, int exec_wait)
        {
            valid_interval = valid_time;
            this.exec_wait = exec_wait;
        }
        /// <summary>
        /// Callers on several threads and the delete tasks share Items, so it is read through this
        /// copy and changed only under lock (Items).
        /// </summary>
        private Item[] items()
        {
            lock (Items)
            {
                return Items.ToArray();
            }
        }
        public void set_item(string ident_info, object data_obj, int valid_time = 0)
        {
            try
            {
                // Only the first entry with the key is deleted. The forced delete removes it, even
                // if protected once exec_wait runs out, before the new entry is added.
                foreach (var p in items())
                {
                    if (p.ident_info == ident_info)
                    {
                        delete_item(ident_info);
                        break;
                    }
                }
                DateTime expire_time;
                // Example: valid_time 0 with valid_interval 5000 gives an expiry 5 s from now,
                // while valid_time 200 gives 200 ms.
                if (valid_time > 0)
                {
                    expire_time = DateTime.Now.AddMilliseconds(valid_time);
                }
                else
                {
                    expire_time = DateTime.Now.AddMilliseconds(valid_interval);
                }
                lock (Items)
                {
                    Items.Add(new Item(ident_info, data_obj, expire_time));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Marks the first entry with the key and hands it to the private overload; an unknown key
        /// does nothing. By default the removal is forced and waits exec_wait.
        /// </summary>
        public void delete_item(string ident_info, bool force_delete = true, int wait_time = 0)
        {
            Item del_item = null;
            try
            {
                foreach (var p in items())
                {
                    if (ident_info == p.ident_info)
                    {
                        del_item = p;
                        lock (del_item)
                        {
                            del_item.delete_flg = true;
                        }
                        break;
                    }
                }
                
                if (del_item != null)
                {
                    delete_item(del_item, force_delete, wait_time);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs the removal on a task so the caller can bound its wait. If the entry is protected,
        /// a forced task polls every 10 ms until protect_rel clears the flag or the wait is
        /// cancelled. An unforced task returns at once and the entry stays in the list.
        /// </summary>
        private void delete_item(Item item, bool force_delete = true, int wait_time = 0)
        {
            lock (item)
            {
                item.delete_flg = true;
            }

            CancellationTokenSource cancel = new CancellationTokenSource();
            CancellationToken cancelToken = cancel.Token;
            Task exec = null;
            try {
                exec = Task.Run(()=> {
                    if (item.protect_flg)
                    {
                        if (force_delete)
                        {
                            while (item.protect_flg)
                            {
                                if (cancelToken.IsCancellationRequested)
                                {
                                    cancelToken.ThrowIfCancellationRequested();
                                    return;
                                }
                                common.Delay(10);
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                    item.Clear();
                    lock (Items)
                    {
                        Items.Remove(item);
                    }
                    // Nulls the variable shared with the enclosing method, so the timeout path
                    // below sees null and does not remove the entry a second time.
                    item = null;
                });

                // A wait_time of 0 means exec_wait is used; get_item passes 10.
                if (wait_time == 0)
                {
                    wait_time = exec_wait;
                }
                if (exec.Wait(wait_time, cancelToken))
                {
                }
                else
                {
                    // time out→強制取り消し
                    cancel.Cancel();
                    try
                    {
                        // Waiting after Cancel lets the polling task end before the fallback runs;
                        // the exception from its cancellation is absorbed.
                        exec.Wait();
                    }
                    catch { }
                    // On timeout a forced delete clears and removes the entry even though it is
                    // still protected. An unforced one leaves it in the list, still marked for
                    // deletion.
                    if (item != null & force_delete)
                    {
                        item.Clear();
                        lock (Items)
                        {
                            Items.Remove(item);
                        }
                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// Force-deletes every entry whose expiry has passed, each waiting up to exec_wait. It runs
        /// only when called.
        /// </summary>
        public void expire_delete()
        {
            try {
                DateTime toDay = DateTime.Now;
                foreach (Item item in items())
                {
                    if (toDay > item.expire_time)
                    {
                        delete_item(item);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns the entry's data, or null when no live entry with the key can be taken within
        /// exec_wait. With protect_flg true the caller must later call protect_rel, or forced
        /// deletes of the entry run out their whole wait first.
        /// </summary>
        public object get_data(string ident_info, bool protect_flg = false)
        {
            Item item = get_item(ident_info, protect_flg);
            if (item != null)
            {
                return item.data;
            }
            return null;
        }

        private Item get_item(string ident_info, bool protect_flg = false)
        {
            Item ret_item = null;
            DateTime toDay = DateTime.Now;
            try
            {
                foreach (Item item in items())
                {
                    // Expired entries are cleaned up while searching, without force and waiting
                    // only 10 ms. A protected one stays in the list and is moved past.
                    if (toDay > item.expire_time)
                    {
                        delete_item(item, false, 10);
                    }
                    else
                    {
                        // Only the first live entry with the key is tried; the loop stops there
                        // whether or not it was taken.
                        if (ident_info == item.ident_info)
                        {
                            bool wait_end = false;
                            // The task is waited on for at most exec_wait. After that it keeps
                            // polling only until it sees wait_end.
                            Task.Run(() =>
                            {
                                // Another caller may protect the entry between the wait and the
                                // lock, so the flag is checked again under the lock and the wait
                                // repeats.
                                while (ret_item == null && !wait_end && !item.delete_flg)
                                {
                                    while (item.protect_flg && !wait_end)
                                    {
                                        common.Delay(10);
                                    }
                                    lock (item)
                                    {
                                        // Entries already marked for deletion are never handed
                                        // out, and nothing is taken once the caller stopped waiting.
                                        if (!item.delete_flg && !item.protect_flg && !wait_end)
                                        {
                                            if (protect_flg)
                                            {
                                                item.protect_flg = true;

                                            }
                                            ret_item = item;
                                        }
                                    }
                                }
                            }).Wait(exec_wait);
                            // From here the task takes nothing, so no protection is set that the
                            // caller, already given null, would never release.
                            lock (item)
                            {
                                wait_end = true;
                            }
                            break;
                        }
                    }
                }
            }
            catch { }
            return ret_item;
        }


        /// <summary>
        /// Releases protection on the first entry with the key and ignores unknown keys. get_item
        /// gives a protected entry to only one caller at a time, so one release frees it.
        /// </summary>
        public void protect_rel(string ident_info)
        {
            try {
                foreach (Item item in items())
                {
                    if (ident_info == item.ident_info)
                    {
                        lock (item)
                        {
                            item.protect_flg = false;
                        }
                        break;
                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// Empties the cache through forced deletes of a snapshot, so entries added meanwhile are
        /// kept.
        /// </summary>
        public void all_data_delete()
        {
            try
            {
                foreach (Item item in items())
                {
                    // Each forced delete removes its entry, a protected one once the wait times
                    // out.
                    delete_item(item);
                }
            }
            catch
            {
            }
        }

    }
}
