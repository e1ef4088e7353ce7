/*
 * Extension helpers over sequences: concurrent async projection, lazy batching, fused
 * filter-and-project operators, null filtering, grouping into lookups, and sorting. The sorting
 * includes name-driven sorts for OrderLine and an expression-built multi-column sort. The sort
 * helpers wrap the input with AsQueryable and build expression trees. GetSortedOrderLineBy and
 * GetSortedOrderLineByThenBy pick a property by lower-cased column name and pass it through
 * OrderBySupport. OrderByHelper assembles Queryable OrderBy and ThenBy calls from SortColumn
 * entries by reflection. The ToLookupForGrouping overloads chain into one another, ending in
 * SelectNonNull, OrderBy and ToLookup, and no method keeps state between calls.
 */
namespace Common.Extensions
{
	using Common.Models.Generated;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Reflection;
	using System.Threading.Tasks;
	using Task = System.Threading.Tasks.Task;

    /// <summary>
    /// Every member is a static extension method and the class has no fields. The iterator methods
    /// (Batch, WhereSelect, SelectWhere, WhereNonNull) and SelectNonNull, which is built on them,
    /// defer all work until their result is enumerated. SelectDistinct, ChunkBy, the lookup
    /// builders and the First variants read their source during the call itself.
    /// </summary>
    public static class IEnumerableExtensions
    {
#pragma warning disable RECS0165 // Asynchronous methods should return a Task instead of void
        /// <summary>
        /// All selector tasks are started in the foreach before any is awaited, so they run
        /// concurrently; results come back in source order, and if any task faults the await
        /// rethrows its exception after all have finished.
        /// </summary>
        public static async Task<IEnumerable<TResult>> SelectAsync<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, Task<TResult>> selector)
        {
            // Holds the tasks rather than their results, so every selector call is made before the
            // first await; awaiting inside the loop would run the items one after another instead
            // of together.
            List<Task<TResult>> results = new List<Task<TResult>>();
            // The source is enumerated exactly once here. An empty source gives WhenAll an empty
            // list, which completes at once with an empty array, so the caller gets an empty
            // sequence rather than an error.
            foreach (var item in source)
            {
                // A selector that throws directly instead of returning a task ends the loop.
                // Because this method is async, that exception is stored in its returned task, and
                // the tasks already added keep running without being awaited here.
                results.Add(selector(item));
            }
            // Task.WhenAll returns results in the order the tasks were added, which matches the
            // source order, not completion order.
            return (await Task.WhenAll(results)).AsEnumerable();
        }
#pragma warning restore RECS0165 // Asynchronous methods should return a Task instead of void

        /// <summary>
        /// The params array lets callers pass items inline, as list.AddRange(a, b, c); with no
        /// extra arguments the array is empty and nothing is added.
        /// </summary>
        public static void AddRange<T>(this List<T> target, params T[] objs)
        {
            // Binds to the instance method List<T>.AddRange(IEnumerable<T>), not back to this
            // extension, because instance methods take precedence over extension methods; ToList
            // copies the array first.
            target.AddRange(objs.ToList());
        }

        /// <summary>
        /// Duplicates are removed by the default equality of V; the returned order is the HashSet
        /// enumeration order, which is not guaranteed to follow the source order.
        /// </summary>
        public static IEnumerable<V> SelectDistinct<T, V>(this IEnumerable<T> items, Func<T, V> selector)
        {
            // Uses the default equality comparer of V; HashSet accepts a single null, so null
            // projections are kept once rather than dropped.
            HashSet<V> distinct = new HashSet<V>();
            // The whole source is read before anything is returned, and the selector runs once for
            // every item, including items whose projection turns out to be a duplicate.
            foreach(var x in items)
            {
                // Add returns false for a value already present and that result is ignored, so
                // repeated projections collapse into one entry without any error.
                distinct.Add(selector(x));
            }
            // ToList copies the set eagerly, so the source is read in full on this call instead of
            // when the result is enumerated.
            return distinct.ToList();
        }

        /// <summary>
        /// Splits a sequence into consecutive groups of up to size elements without buffering; 7
        /// items with size 3 give batches of 3, 3 and 1, and an empty source gives no batches.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> Batch<T>(this IEnumerable<T> source, int size)
        {
            // Checked only when the outer sequence is first enumerated, because this is an
            // iterator method; calling Batch alone throws nothing.
            if (size <= 0)
                throw new ArgumentOutOfRangeException(nameof(size), "Must be greater than zero.");

            // The using block disposes the source enumerator when the outer sequence is finished
            // or abandoned, even if batches are still being read.
            using (IEnumerator<T> enumerator = source.GetEnumerator())
            {
                // Each successful MoveNext here lands on the first element of a new batch. The
                // inner and skip loops stop with the enumerator on the last element of the current
                // batch, so this call moves past it; with 7 items and size 3 it lands on items 1,
                // 4 and 7.
                while (enumerator.MoveNext())
                {
                    // Declared inside the loop so each batch closure captures its own counter. The
                    // inner iterator and the skip loop share it: i counts the advances already
                    // made within the batch, so the skip loop moves only over the elements the
                    // caller left unread. For size 3 with two items read, i is 1, and the skip
                    // loop advances once, to the third item.
                    int i = 0;
                    // Batch is a local function closing over `i` and `enumerator` that
                    // executes the inner batch enumeration
                    IEnumerable<T> Batch()
                    {
                        // The first element is yielded before the count check because the outer
                        // MoveNext already landed on it; i counts elements handed out, so a batch
                        // holds at most size items.
                        do yield return enumerator.Current;
                        while (++i < size && enumerator.MoveNext());
                    }

                    // Each batch shares the single enumerator, so batches must be consumed in
                    // order; enumerating an earlier batch after moving to the next one reads the
                    // wrong elements.
                    yield return Batch();
                    // skip whatever the caller did not consume from the batch
                    while (++i < size && enumerator.MoveNext());
                }
            }
        }

        /// <summary>
        /// Lazy: the predicate is tested on the source item and the selector runs only for items
        /// that pass, once each, when the result is enumerated.
        /// </summary>
        public static IEnumerable<V> WhereSelect<T, V>(this IEnumerable<T> items, Func<T, bool> predicate, Func<T, V> selector)
        {
            // Because this is an iterator, a null items argument throws only when the result is
            // first enumerated, not at the call.
            foreach (var x in items)
            {
                // The selector is never called for rejected items, so it may rely on the predicate
                // having held for its argument.
                if(predicate(x))
                {
                    yield return selector(x);
                }
            }
        }

        /// <summary>
        /// The selector runs once per item and its result is both tested and yielded, so a costly
        /// or side-effecting selector is not called twice.
        /// </summary>
        public static IEnumerable<V> SelectWhere<T, V>(this IEnumerable<T> items, Func<T, V> selector, Func<V, bool> predicate)
        {
            // A single variable reused across iterations; each pass overwrites it before testing,
            // so the yielded value is always the projection of the current item.
            V v;
            foreach (var x in items)
            {
                // The assignment sits inside the condition so one projected value is both tested
                // and, when it passes, yielded.
                if(predicate(v = selector(x)))
                {
                    yield return v;
                }
            }
        }

        /// <summary>
        /// Returns default(V) when no item matches or the source is empty, so a null or zero result
        /// cannot tell a missing match from a matching item that projects to that value.
        /// </summary>
        public static V WhereSelectFirst<T, V>(this IEnumerable<T> items, Func<T, bool> predicate, Func<T, V> selector)
        {
            // Enumeration stops at the first item that passes the predicate, so later items are
            // never read and a lazy source is only partly consumed.
            foreach (var x in items)
            {
                if(predicate(x))
                {
                    // The selector runs only for the matching item, exactly once.
                    return selector(x);
                }
            }
            return default;
        }

        /// <summary>
        /// When nothing matches or the source is empty, this returns default(V).
        /// </summary>
        public static V SelectWhereFirst<T, V>(this IEnumerable<T> items, Func<T, V> selector, Func<V, bool> predicate)
        {
            V v = default;
            foreach (var x in items)
            {
                // Unlike WhereSelectFirst, the selector runs for every item tested, including each
                // one before the match, because the predicate looks at the projected value.
                if(predicate(v = selector(x)))
                {
                    return v;
                }
            }
            // Returns default rather than v, so the projection of the last non-matching item is
            // never handed back.
            return default;
        }

        /// <summary>
        /// Drops null elements lazily; the where T : class constraint keeps this to reference
        /// types.
        /// </summary>
        public static IEnumerable<T> WhereNonNull<T>(this IEnumerable<T> items) where T : class
        {
            // As an iterator, this reads nothing until enumerated, and a null source throws only
            // at that point.
            foreach (var x in items)
            {
                // Tests the element itself; SelectNonNull, by contrast, tests each element's
                // projection.
                if (x != null) yield return x;
            }
        }

        /// <summary>
        /// Filters on the projected value, so items whose selector returns null are dropped; for
        /// non-nullable value types the check never drops anything.
        /// </summary>
        public static IEnumerable<V> SelectNonNull<T, V>(this IEnumerable<T> items, Func<T, V> selector)
        {
            // For a Nullable<T> projection the comparison with null tests HasValue, so for example
            // int? results that are null are dropped while 0 is kept.
            return items.SelectWhere(selector, x => x != null);
        }

        /// <summary>
        /// Projects each item, discards null projections, sorts by the order key and then groups by
        /// the lookup key.
        /// </summary>
        public static ILookup<W, U> ToLookupForGrouping<T, U, V, W>(this IEnumerable<T> items, Func<T, U> selector,
            Func<U, V> orderKeySelector, Func<U, W> lookupKeySelector)
        {
            // Nulls are removed before either key selector sees a value, so both key selectors may
            // read members of U without checking U for null. ToLookup itself accepts a null lookup
            // key, grouping such items together.
            return items.SelectNonNull(selector).ToLookupForGrouping(orderKeySelector, lookupKeySelector);
        }

        /// <summary>
        /// ToLookup keeps the source order within each group, so ordering first makes the elements
        /// of every group come out sorted by the order key.
        /// </summary>
        public static ILookup<V, T> ToLookupForGrouping<T, U, V>(this IEnumerable<T> items, Func<T, U> orderKeySelector, Func<T, V> lookupKeySelector)
        {
            // OrderBy is stable, so items with equal order keys stay in source order within their
            // group. ToLookup is eager, so sorting and grouping happen on this call, and groups
            // are enumerated in the order their keys first appear in the sorted sequence. Order
            // keys are compared with Comparer<V>.Default, so a key type with no IComparable
            // implementation throws here once two items must be compared.
            return items.OrderBy(orderKeySelector).ToLookup(lookupKeySelector);
        }

        /// <summary>
        /// The sequence is wrapped with AsQueryable so the key selector can be an expression tree
        /// and the result can be chained with ThenBy as an IOrderedQueryable.
        /// </summary>
        static IOrderedQueryable<TSource> OrderBySupport<TSource, TKey>(this IEnumerable<TSource> source, Expression<Func<TSource, TKey>> keySelector, bool descending)
        {
            // No sorting happens here: the returned query holds the OrderBy call in its
            // expression, and the in-memory sort runs each time the result is enumerated.
            if (!descending)
                return source.AsQueryable().OrderBy(keySelector);
            return source.AsQueryable().OrderByDescending(keySelector);
        }

        /// <summary>
        /// Column names are matched without regard to case by lowering them; a name that does not
        /// match any case, including an empty one, falls back to CreatedDateTime. A null orderby
        /// throws on ToLower.
        /// </summary>
        public static IOrderedQueryable<OrderLine> GetSortedOrderLineBy(this IEnumerable<OrderLine> result, string orderby, bool desc)
        {
            // Lowering uses the current culture, so in a culture with different casing rules a
            // name may not match its case label and will fall back to the default column.
            switch (orderby.ToLower())
            {
                // Each label is the lower-cased name of an OrderLine property, and the case sorts
                // on that property with desc passed through; for example "UnitPrice" becomes
                // "unitprice" and sorts by UnitPrice.
                case "id":
                    // The lambda is converted to an expression tree rather than a delegate,
                    // because OrderBySupport takes an Expression; it is compiled only when the
                    // query runs.
                    return OrderBySupport(result, c => c.Id, desc);
                // Naming this column explicitly gives the same sort as the default branch.
                case "createddatetime":
                    return OrderBySupport(result, c => c.CreatedDateTime, desc);
                case "createduserid":
                    return OrderBySupport(result, c => c.CreatedUserId, desc);
                case "lastupdateduserid":
                    return OrderBySupport(result, c => c.LastUpdatedUserId, desc);
                case "actualtime":
                    return OrderBySupport(result, c => c.ActualTime, desc);
                case "balance":
                    return OrderBySupport(result, c => c.Balance, desc);
                case "billed":
                    return OrderBySupport(result, c => c.Billed, desc);
                case "completedbyuserid":
                    return OrderBySupport(result, c => c.CompletedByUserId, desc);
                case "completeddatetime":
                    return OrderBySupport(result, c => c.CompletedDateTime, desc);
                case "coveredbycontract":
                    return OrderBySupport(result, c => c.CoveredByContract, desc);
                case "coveredbywarranty":
                    return OrderBySupport(result, c => c.CoveredByWarranty, desc);
                case "craftid":
                    return OrderBySupport(result, c => c.CraftId, desc);
                case "createdfromid":
                    return OrderBySupport(result, c => c.CreatedFromId, desc);
                case "creditquantity":
                    return OrderBySupport(result, c => c.CreditQuantity, desc);
                case "description":
                    // String keys such as Description and Notes are compared with the default
                    // string comparer, which is culture-sensitive, so their order follows the
                    // current culture's collation.
                    return OrderBySupport(result, c => c.Description, desc);
                case "discountpercent":
                    return OrderBySupport(result, c => c.DiscountPercent, desc);
                case "documentsprinted":
                    return OrderBySupport(result, c => c.DocumentsPrinted, desc);
                case "extendedcost":
                    return OrderBySupport(result, c => c.ExtendedCost, desc);
                case "extendedprice":
                    return OrderBySupport(result, c => c.ExtendedPrice, desc);
                case "externalid":
                    return OrderBySupport(result, c => c.ExternalId, desc);
                case "externalnumber":
                    return OrderBySupport(result, c => c.ExternalNumber, desc);
                case "inspectionid":
                    return OrderBySupport(result, c => c.InspectionId, desc);
                case "inspectionresultid":
                    return OrderBySupport(result, c => c.InspectionResultId, desc);
                case "inventoryid":
                    return OrderBySupport(result, c => c.InventoryId, desc);
                case "itemnumber":
                    return OrderBySupport(result, c => c.ItemNumber, desc);
                case "jccosttypeid":
                    return OrderBySupport(result, c => c.JCCostTypeId, desc);
                case "laborclassid":
                    return OrderBySupport(result, c => c.LaborClassId, desc);
                case "laborcodeid":
                    return OrderBySupport(result, c => c.LaborCodeId, desc);
                case "lastintegrateddatetime":
                    return OrderBySupport(result, c => c.LastIntegratedDateTime, desc);
                case "linenumber":
                    return OrderBySupport(result, c => c.LineNumber, desc);
                case "linetype":
                    return OrderBySupport(result, c => c.LineType, desc);
                case "notes":
                    return OrderBySupport(result, c => c.Notes, desc);
                case "notinitialcreation":
                    return OrderBySupport(result, c => c.NotInitialCreation, desc);
                case "orderlinestatusid":
                    return OrderBySupport(result, c => c.OrderLineStatusId, desc);
                case "orderoperationid":
                    return OrderBySupport(result, c => c.OrderOperationId, desc);
                case "orderquantitybilled":
                    return OrderBySupport(result, c => c.OrderQuantityBilled, desc);
                case "orderquantityposted":
                    return OrderBySupport(result, c => c.OrderQuantityPosted, desc);
                case "ordersegmentid":
                    return OrderBySupport(result, c => c.OrderSegmentId, desc);
                case "originalcost":
                    return OrderBySupport(result, c => c.OriginalCost, desc);
                case "originalextendedcost":
                    return OrderBySupport(result, c => c.OriginalExtendedCost, desc);
                case "originalextendedprice":
                    return OrderBySupport(result, c => c.OriginalExtendedPrice, desc);
                case "originalprice":
                    return OrderBySupport(result, c => c.OriginalPrice, desc);
                case "paycommission":
                    return OrderBySupport(result, c => c.PayCommission, desc);
                case "paytypeid":
                    return OrderBySupport(result, c => c.PayTypeId, desc);
                case "previousproperprice":
                    return OrderBySupport(result, c => c.PreviousProperPrice, desc);
                case "promisedate":
                    return OrderBySupport(result, c => c.PromiseDate, desc);
                case "quantity":
                    return OrderBySupport(result, c => c.Quantity, desc);
                case "quantityshipped":
                    return OrderBySupport(result, c => c.QuantityShipped, desc);
                case "quantitytoship":
                    return OrderBySupport(result, c => c.QuantityToShip, desc);
                case "repairitemid":
                    return OrderBySupport(result, c => c.RepairItemId, desc);
                case "resourceid":
                    return OrderBySupport(result, c => c.ResourceId, desc);
                case "returnquantity":
                    return OrderBySupport(result, c => c.ReturnQuantity, desc);
                case "revenuecodeid":
                    return OrderBySupport(result, c => c.RevenueCodeId, desc);
                case "sacid":
                    return OrderBySupport(result, c => c.SACId, desc);
                case "sbomlineid":
                    return OrderBySupport(result, c => c.SBOMLineId, desc);
                case "segmentquantitybilled":
                    return OrderBySupport(result, c => c.SegmentQuantityBilled, desc);
                case "segmentquantityposted":
                    return OrderBySupport(result, c => c.SegmentQuantityPosted, desc);
                case "servicetechid":
                    return OrderBySupport(result, c => c.ServiceTechId, desc);
                case "smcosttypeid":
                    return OrderBySupport(result, c => c.SMCostTypeId, desc);
                case "sourcewarehouseid":
                    return OrderBySupport(result, c => c.SourceWarehouseId, desc);
                case "suggestedcost":
                    return OrderBySupport(result, c => c.SuggestedCost, desc);
                case "suggestedprice":
                    return OrderBySupport(result, c => c.SuggestedPrice, desc);
                case "taskid":
                    return OrderBySupport(result, c => c.TaskId, desc);
                case "taxable":
                    return OrderBySupport(result, c => c.Taxable, desc);
                case "unitcost":
                    return OrderBySupport(result, c => c.UnitCost, desc);
                case "unitofmeasureid":
                    return OrderBySupport(result, c => c.UnitOfMeasureId, desc);
                case "unitprice":
                    return OrderBySupport(result, c => c.UnitPrice, desc);
                case "updateequipment":
                    return OrderBySupport(result, c => c.UpdateEquipment, desc);
                case "vistasmco":
                    return OrderBySupport(result, c => c.VistaSMCo, desc);
                // Any other value falls back to CreatedDateTime with the requested direction
                // rather than throwing. This includes "inspectionresult.completeddatetime", which
                // only the ThenBy variant recognises.
                default:
                    return OrderBySupport(result, c => c.CreatedDateTime, desc);
            }
        }

        /// <summary>
        /// The first key is chosen the same way as in GetSortedOrderLineBy, plus the nested
        /// inspectionresult.completeddatetime column; the second key then breaks ties, and an
        /// unknown thenBy falls back to CreatedDateTime.
        /// </summary>
        public static IOrderedQueryable<OrderLine> GetSortedOrderLineByThenBy(this IEnumerable<OrderLine> result, string orderby, bool desc, string thenBy, bool descThenBy)
        {
            // The starting value is always replaced by the switch below, since every path
            // including default assigns ofr.
            var ofr = OrderBySupport(result, c => c.CreatedDateTime, desc);
            // orderby is lowered and matched before thenBy is read. A null orderby therefore
            // throws first, while a null thenBy throws only after the first key has been built.
            switch (orderby.ToLower())
            {
                // The labels match those of GetSortedOrderLineBy, so a column name accepted there
                // selects the same property here.
                case "id":
                    // Each case only records the first key in ofr; the break hands that query to
                    // the second switch, which adds the tie-breaker.
                    ofr = OrderBySupport(result, c => c.Id, desc);
                    break;
                case "createddatetime":
                    ofr = OrderBySupport(result, c => c.CreatedDateTime, desc);
                    break;
                case "createduserid":
                    ofr = OrderBySupport(result, c => c.CreatedUserId, desc);
                    break;
                case "lastupdateduserid":
                    ofr = OrderBySupport(result, c => c.LastUpdatedUserId, desc);
                    break;
                case "actualtime":
                    ofr = OrderBySupport(result, c => c.ActualTime, desc);
                    break;
                case "balance":
                    ofr = OrderBySupport(result, c => c.Balance, desc);
                    break;
                case "billed":
                    ofr = OrderBySupport(result, c => c.Billed, desc);
                    break;
                case "completedbyuserid":
                    ofr = OrderBySupport(result, c => c.CompletedByUserId, desc);
                    break;
                case "completeddatetime":
                    ofr = OrderBySupport(result, c => c.CompletedDateTime, desc);
                    break;
                case "coveredbycontract":
                    ofr = OrderBySupport(result, c => c.CoveredByContract, desc);
                    break;
                case "coveredbywarranty":
                    ofr = OrderBySupport(result, c => c.CoveredByWarranty, desc);
                    break;
                case "craftid":
                    ofr = OrderBySupport(result, c => c.CraftId, desc);
                    break;
                case "createdfromid":
                    ofr = OrderBySupport(result, c => c.CreatedFromId, desc);
                    break;
                case "creditquantity":
                    ofr = OrderBySupport(result, c => c.CreditQuantity, desc);
                    break;
                case "description":
                    ofr = OrderBySupport(result, c => c.Description, desc);
                    break;
                case "discountpercent":
                    ofr = OrderBySupport(result, c => c.DiscountPercent, desc);
                    break;
                case "documentsprinted":
                    ofr = OrderBySupport(result, c => c.DocumentsPrinted, desc);
                    break;
                case "extendedcost":
                    ofr = OrderBySupport(result, c => c.ExtendedCost, desc);
                    break;
                case "extendedprice":
                    ofr = OrderBySupport(result, c => c.ExtendedPrice, desc);
                    break;
                case "externalid":
                    ofr = OrderBySupport(result, c => c.ExternalId, desc);
                    break;
                case "externalnumber":
                    ofr = OrderBySupport(result, c => c.ExternalNumber, desc);
                    break;
                case "inspectionid":
                    ofr = OrderBySupport(result, c => c.InspectionId, desc);
                    break;
                case "inspectionresultid":
                    ofr = OrderBySupport(result, c => c.InspectionResultId, desc);
                    break;
                case "inventoryid":
                    ofr = OrderBySupport(result, c => c.InventoryId, desc);
                    break;
                case "itemnumber":
                    ofr = OrderBySupport(result, c => c.ItemNumber, desc);
                    break;
                case "jccosttypeid":
                    ofr = OrderBySupport(result, c => c.JCCostTypeId, desc);
                    break;
                case "laborclassid":
                    ofr = OrderBySupport(result, c => c.LaborClassId, desc);
                    break;
                case "laborcodeid":
                    ofr = OrderBySupport(result, c => c.LaborCodeId, desc);
                    break;
                case "lastintegrateddatetime":
                    ofr = OrderBySupport(result, c => c.LastIntegratedDateTime, desc);
                    break;
                case "linenumber":
                    ofr = OrderBySupport(result, c => c.LineNumber, desc);
                    break;
                case "linetype":
                    ofr = OrderBySupport(result, c => c.LineType, desc);
                    break;
                case "notes":
                    ofr = OrderBySupport(result, c => c.Notes, desc);
                    break;
                case "notinitialcreation":
                    ofr = OrderBySupport(result, c => c.NotInitialCreation, desc);
                    break;
                case "orderlinestatusid":
                    ofr = OrderBySupport(result, c => c.OrderLineStatusId, desc);
                    break;
                case "orderoperationid":
                    ofr = OrderBySupport(result, c => c.OrderOperationId, desc);
                    break;
                case "orderquantitybilled":
                    ofr = OrderBySupport(result, c => c.OrderQuantityBilled, desc);
                    break;
                case "orderquantityposted":
                    ofr = OrderBySupport(result, c => c.OrderQuantityPosted, desc);
                    break;
                case "ordersegmentid":
                    ofr = OrderBySupport(result, c => c.OrderSegmentId, desc);
                    break;
                case "originalcost":
                    ofr = OrderBySupport(result, c => c.OriginalCost, desc);
                    break;
                case "originalextendedcost":
                    ofr = OrderBySupport(result, c => c.OriginalExtendedCost, desc);
                    break;
                case "originalextendedprice":
                    ofr = OrderBySupport(result, c => c.OriginalExtendedPrice, desc);
                    break;
                case "originalprice":
                    ofr = OrderBySupport(result, c => c.OriginalPrice, desc);
                    break;
                case "paycommission":
                    ofr = OrderBySupport(result, c => c.PayCommission, desc);
                    break;
                case "paytypeid":
                    ofr = OrderBySupport(result, c => c.PayTypeId, desc);
                    break;
                case "previousproperprice":
                    ofr = OrderBySupport(result, c => c.PreviousProperPrice, desc);
                    break;
                case "promisedate":
                    ofr = OrderBySupport(result, c => c.PromiseDate, desc);
                    break;
                case "quantity":
                    ofr = OrderBySupport(result, c => c.Quantity, desc);
                    break;
                case "quantityshipped":
                    ofr = OrderBySupport(result, c => c.QuantityShipped, desc);
                    break;
                case "quantitytoship":
                    ofr = OrderBySupport(result, c => c.QuantityToShip, desc);
                    break;
                case "repairitemid":
                    ofr = OrderBySupport(result, c => c.RepairItemId, desc);
                    break;
                case "resourceid":
                    ofr = OrderBySupport(result, c => c.ResourceId, desc);
                    break;
                case "returnquantity":
                    ofr = OrderBySupport(result, c => c.ReturnQuantity, desc);
                    break;
                case "revenuecodeid":
                    ofr = OrderBySupport(result, c => c.RevenueCodeId, desc);
                    break;
                case "sacid":
                    ofr = OrderBySupport(result, c => c.SACId, desc);
                    break;
                case "sbomlineid":
                    ofr = OrderBySupport(result, c => c.SBOMLineId, desc);
                    break;
                case "segmentquantitybilled":
                    ofr = OrderBySupport(result, c => c.SegmentQuantityBilled, desc);
                    break;
                case "segmentquantityposted":
                    ofr = OrderBySupport(result, c => c.SegmentQuantityPosted, desc);
                    break;
                case "servicetechid":
                    ofr = OrderBySupport(result, c => c.ServiceTechId, desc);
                    break;
                case "smcosttypeid":
                    ofr = OrderBySupport(result, c => c.SMCostTypeId, desc);
                    break;
                case "sourcewarehouseid":
                    ofr = OrderBySupport(result, c => c.SourceWarehouseId, desc);
                    break;
                case "suggestedcost":
                    ofr = OrderBySupport(result, c => c.SuggestedCost, desc);
                    break;
                case "suggestedprice":
                    ofr = OrderBySupport(result, c => c.SuggestedPrice, desc);
                    break;
                case "taskid":
                    ofr = OrderBySupport(result, c => c.TaskId, desc);
                    break;
                case "taxable":
                    ofr = OrderBySupport(result, c => c.Taxable, desc);
                    break;
                case "unitcost":
                    ofr = OrderBySupport(result, c => c.UnitCost, desc);
                    break;
                case "unitofmeasureid":
                    ofr = OrderBySupport(result, c => c.UnitOfMeasureId, desc);
                    break;
                case "unitprice":
                    ofr = OrderBySupport(result, c => c.UnitPrice, desc);
                    break;
                case "updateequipment":
                    ofr = OrderBySupport(result, c => c.UpdateEquipment, desc);
                    break;
                case "vistasmco":
                    ofr = OrderBySupport(result, c => c.VistaSMCo, desc);
                    break;
                case "inspectionresult.completeddatetime":
                    // Lines with no inspection result or no completion time are given
                    // DateTime.MaxValue, so they sort after every completed line ascending and
                    // before them descending, instead of hitting a null reference.
                    ofr = OrderBySupport(result, c => c.InspectionResult == null ? DateTime.MaxValue : c.InspectionResult.CompletedDateTime ?? DateTime.MaxValue, desc);
                    break;
                default:
                    // Reached by unknown or empty names; with desc true the largest
                    // CreatedDateTime values come first.
                    ofr = OrderBySupport(result, c => c.CreatedDateTime, desc);
                    break;
            }
            // The nested inspection result column is accepted only as the first key; as a second
            // key it falls to the default and sorts by CreatedDateTime.
            switch (thenBy.ToLower())
            {
                // ThenBy only reorders items whose first keys are equal, so the second key never
                // changes the order set by the first.
                case "id":
                    // descThenBy is independent of desc. For example, desc true with descThenBy
                    // false gives the first key descending and ties in ascending order of the
                    // second key.
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.Id);
                    return ofr.ThenByDescending(c => c.Id);
                // When thenBy names the same column as orderby, items tied on the first key are
                // tied on the second too, so the result equals the single-key sort.
                case "createddatetime":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.CreatedDateTime);
                    return ofr.ThenByDescending(c => c.CreatedDateTime);
                case "createduserid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.CreatedUserId);
                    return ofr.ThenByDescending(c => c.CreatedUserId);
                case "lastupdateduserid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.LastUpdatedUserId);
                    return ofr.ThenByDescending(c => c.LastUpdatedUserId);
                case "actualtime":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.ActualTime);
                    return ofr.ThenByDescending(c => c.ActualTime);
                case "balance":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.Balance);
                    return ofr.ThenByDescending(c => c.Balance);
                case "billed":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.Billed);
                    return ofr.ThenByDescending(c => c.Billed);
                case "completedbyuserid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.CompletedByUserId);
                    return ofr.ThenByDescending(c => c.CompletedByUserId);
                case "completeddatetime":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.CompletedDateTime);
                    return ofr.ThenByDescending(c => c.CompletedDateTime);
                case "coveredbycontract":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.CoveredByContract);
                    return ofr.ThenByDescending(c => c.CoveredByContract);
                case "coveredbywarranty":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.CoveredByWarranty);
                    return ofr.ThenByDescending(c => c.CoveredByWarranty);
                case "craftid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.CraftId);
                    return ofr.ThenByDescending(c => c.CraftId);
                case "createdfromid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.CreatedFromId);
                    return ofr.ThenByDescending(c => c.CreatedFromId);
                case "creditquantity":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.CreditQuantity);
                    return ofr.ThenByDescending(c => c.CreditQuantity);
                case "description":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.Description);
                    return ofr.ThenByDescending(c => c.Description);
                case "discountpercent":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.DiscountPercent);
                    return ofr.ThenByDescending(c => c.DiscountPercent);
                case "documentsprinted":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.DocumentsPrinted);
                    return ofr.ThenByDescending(c => c.DocumentsPrinted);
                case "extendedcost":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.ExtendedCost);
                    return ofr.ThenByDescending(c => c.ExtendedCost);
                case "extendedprice":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.ExtendedPrice);
                    return ofr.ThenByDescending(c => c.ExtendedPrice);
                case "externalid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.ExternalId);
                    return ofr.ThenByDescending(c => c.ExternalId);
                case "externalnumber":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.ExternalNumber);
                    return ofr.ThenByDescending(c => c.ExternalNumber);
                case "inspectionid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.InspectionId);
                    return ofr.ThenByDescending(c => c.InspectionId);
                case "inspectionresultid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.InspectionResultId);
                    return ofr.ThenByDescending(c => c.InspectionResultId);
                case "inventoryid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.InventoryId);
                    return ofr.ThenByDescending(c => c.InventoryId);
                case "itemnumber":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.ItemNumber);
                    return ofr.ThenByDescending(c => c.ItemNumber);
                case "jccosttypeid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.JCCostTypeId);
                    return ofr.ThenByDescending(c => c.JCCostTypeId);
                case "laborclassid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.LaborClassId);
                    return ofr.ThenByDescending(c => c.LaborClassId);
                case "laborcodeid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.LaborCodeId);
                    return ofr.ThenByDescending(c => c.LaborCodeId);
                case "lastintegrateddatetime":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.LastIntegratedDateTime);
                    return ofr.ThenByDescending(c => c.LastIntegratedDateTime);
                case "linenumber":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.LineNumber);
                    return ofr.ThenByDescending(c => c.LineNumber);
                case "linetype":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.LineType);
                    return ofr.ThenByDescending(c => c.LineType);
                case "notes":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.Notes);
                    return ofr.ThenByDescending(c => c.Notes);
                case "notinitialcreation":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.NotInitialCreation);
                    return ofr.ThenByDescending(c => c.NotInitialCreation);
                case "orderlinestatusid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.OrderLineStatusId);
                    return ofr.ThenByDescending(c => c.OrderLineStatusId);
                case "orderoperationid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.OrderOperationId);
                    return ofr.ThenByDescending(c => c.OrderOperationId);
                case "orderquantitybilled":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.OrderQuantityBilled);
                    return ofr.ThenByDescending(c => c.OrderQuantityBilled);
                case "orderquantityposted":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.OrderQuantityPosted);
                    return ofr.ThenByDescending(c => c.OrderQuantityPosted);
                case "ordersegmentid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.OrderSegmentId);
                    return ofr.ThenByDescending(c => c.OrderSegmentId);
                case "originalcost":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.OriginalCost);
                    return ofr.ThenByDescending(c => c.OriginalCost);
                case "originalextendedcost":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.OriginalExtendedCost);
                    return ofr.ThenByDescending(c => c.OriginalExtendedCost);
                case "originalextendedprice":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.OriginalExtendedPrice);
                    return ofr.ThenByDescending(c => c.OriginalExtendedPrice);
                case "originalprice":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.OriginalPrice);
                    return ofr.ThenByDescending(c => c.OriginalPrice);
                case "paycommission":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.PayCommission);
                    return ofr.ThenByDescending(c => c.PayCommission);
                case "paytypeid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.PayTypeId);
                    return ofr.ThenByDescending(c => c.PayTypeId);
                case "previousproperprice":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.PreviousProperPrice);
                    return ofr.ThenByDescending(c => c.PreviousProperPrice);
                case "promisedate":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.PromiseDate);
                    return ofr.ThenByDescending(c => c.PromiseDate);
                case "quantity":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.Quantity);
                    return ofr.ThenByDescending(c => c.Quantity);
                case "quantityshipped":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.QuantityShipped);
                    return ofr.ThenByDescending(c => c.QuantityShipped);
                case "quantitytoship":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.QuantityToShip);
                    return ofr.ThenByDescending(c => c.QuantityToShip);
                case "repairitemid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.RepairItemId);
                    return ofr.ThenByDescending(c => c.RepairItemId);
                case "resourceid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.ResourceId);
                    return ofr.ThenByDescending(c => c.ResourceId);
                case "returnquantity":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.ReturnQuantity);
                    return ofr.ThenByDescending(c => c.ReturnQuantity);
                case "revenuecodeid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.RevenueCodeId);
                    return ofr.ThenByDescending(c => c.RevenueCodeId);
                case "sacid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.SACId);
                    return ofr.ThenByDescending(c => c.SACId);
                case "sbomlineid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.SBOMLineId);
                    return ofr.ThenByDescending(c => c.SBOMLineId);
                case "segmentquantitybilled":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.SegmentQuantityBilled);
                    return ofr.ThenByDescending(c => c.SegmentQuantityBilled);
                case "segmentquantityposted":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.SegmentQuantityPosted);
                    return ofr.ThenByDescending(c => c.SegmentQuantityPosted);
                case "servicetechid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.ServiceTechId);
                    return ofr.ThenByDescending(c => c.ServiceTechId);
                case "smcosttypeid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.SMCostTypeId);
                    return ofr.ThenByDescending(c => c.SMCostTypeId);
                case "sourcewarehouseid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.SourceWarehouseId);
                    return ofr.ThenByDescending(c => c.SourceWarehouseId);
                case "suggestedcost":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.SuggestedCost);
                    return ofr.ThenByDescending(c => c.SuggestedCost);
                case "suggestedprice":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.SuggestedPrice);
                    return ofr.ThenByDescending(c => c.SuggestedPrice);
                case "taskid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.TaskId);
                    return ofr.ThenByDescending(c => c.TaskId);
                case "taxable":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.Taxable);
                    return ofr.ThenByDescending(c => c.Taxable);
                case "unitcost":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.UnitCost);
                    return ofr.ThenByDescending(c => c.UnitCost);
                case "unitofmeasureid":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.UnitOfMeasureId);
                    return ofr.ThenByDescending(c => c.UnitOfMeasureId);
                case "unitprice":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.UnitPrice);
                    return ofr.ThenByDescending(c => c.UnitPrice);
                case "updateequipment":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.UpdateEquipment);
                    return ofr.ThenByDescending(c => c.UpdateEquipment);
                case "vistasmco":
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.VistaSMCo);
                    return ofr.ThenByDescending(c => c.VistaSMCo);
                // An unknown or empty thenBy still adds a CreatedDateTime tie-breaker, so the
                // returned query always carries two keys.
                default:
                    if (!descThenBy)
                        return ofr.ThenBy(c => c.CreatedDateTime);
                    return ofr.ThenByDescending(c => c.CreatedDateTime);
            }
        }

        /// <summary>
        /// Returns the generic <see cref="IEnumerable{T}" /> sorted by the specified columns.
        /// </summary>
        /// <seealso href="https://stackoverflow.com/a/7265394/802803"/>
        public static IOrderedQueryable<T> OrderByHelper<T>(this IEnumerable<T> items, params SortColumn[] columns)
        {
            // Each column adds a call to the Queryable expression, and the provider builds the
            // final query once at the end.
            var query = items.AsQueryable();
            // True until the first column is processed; it decides between the OrderBy and ThenBy
            // method names.
            bool useOrderBy = true;
            // The running expression starts as the query's root, and each column wraps it in one
            // more method call, so the last column added becomes the outermost call.
            Expression expr = query.Expression;
            string methodName;
            Type type = typeof(T);
            // One parameter named p is shared by every lambda built from a field name; each lambda
            // is a separate tree, so they can all use it.
            ParameterExpression param = Expression.Parameter(type, "p");
            // Columns are applied in array order. With no columns the loop does nothing, and a
            // null array passed explicitly makes this loop throw NullReferenceException.
            foreach (SortColumn col in columns)
            {
                // Only the first column uses OrderBy or OrderByDescending; every later column uses
                // ThenBy so earlier sort keys keep priority.
                if (!useOrderBy)
                {
                    // The ThenBy variants need an ordered query as input, which holds because
                    // every earlier pass emitted an OrderBy or ThenBy call.
                    methodName = col.Descending ? "ThenByDescending" : "ThenBy";
                }
                else
                {
                    // Because the sort is stable, items equal on every column keep the order they
                    // had in the original sequence.
                    methodName = col.Descending ? "OrderByDescending" : "OrderBy";
                }

                // Cleared on every pass, so only the first column gets OrderBy, whether it
                // supplies a lambda or a field name.
                useOrderBy = false;

                // An explicit lambda expression takes precedence over FieldName, and its return
                // type is used as the key type for the generic method.
                if (col.LambdaExpr != null)
                {
                    // Expression.Call finds the static generic Queryable method by name and closes
                    // it over T and the key type, and throws if none fits, for example when the
                    // lambda's parameter is not of type T. Quote wraps the lambda so it matches
                    // the Expression<Func<T, TKey>> parameter that Queryable's sort methods take.
                    expr = Expression.Call(typeof(Queryable), methodName,
                        new Type[] { type, col.LambdaExpr.ReturnType },
                        expr, Expression.Quote(col.LambdaExpr));

                }
                else
                {
                    // A dotted field name supports exactly one level of nesting; for a name like
                    // A.B.C only A and B are used and the rest is ignored.
                    string[] props = col.FieldName.Split('.');
                    // A null FieldName makes the Split above throw NullReferenceException. For a
                    // name like "A.B", A is read from T and B from the declared type of A.
                    if (props.Length > 1)
                    {
                        // GetProperty matches names case-sensitively, so a wrong-case or unknown
                        // name gives null and the MakeMemberAccess call then throws.
                        PropertyInfo pi = type.GetProperty(props[0]);
                        // Builds p.A, the inner member access that the nested lambda wraps.
                        MemberExpression member0 = Expression.MakeMemberAccess(param, pi);
                        // Looked up on the declared type of the first property and again matched
                        // case-sensitively; an unknown second name gives null, which the member
                        // access below rejects.
                        pi = pi.PropertyType.GetProperty(props[1]);
                        // The nested access has no null check, so sorting items whose first-level
                        // property is null throws when the query is enumerated.
                        LambdaExpression lambda = Expression.Lambda(Expression.MakeMemberAccess(member0, pi), param);
                        // The key type passed to the generic method is the nested property's type,
                        // so the closed method matches the lambda's return type.
                        expr = Expression.Call(typeof(Queryable), methodName,
                            new Type[] { type, pi.PropertyType },
                            expr, Expression.Quote(lambda));

                    }
                    else
                    {
                        // A name with no dot is looked up directly on T with the same
                        // case-sensitive rule. An unknown name makes MakeMemberAccess throw during
                        // this call, before any sorting runs.
                        PropertyInfo prop = type.GetProperty(col.FieldName);
                        // Builds p => p.Name, whose return type is the property's declared type,
                        // matching the key type used in the call below.
                        LambdaExpression lambda = Expression.Lambda(Expression.MakeMemberAccess(param, prop), param);
                        expr = Expression.Call(typeof(Queryable), methodName,
                            new Type[] { type, prop.PropertyType },
                            expr, Expression.Quote(lambda));
                    }
                }
            }

            // With no columns the expression is unchanged and the plain query is cast to
            // IOrderedQueryable, which throws InvalidCastException unless the provider's query
            // type already implements it.
            return (IOrderedQueryable<T>)query.Provider.CreateQuery(expr);
        }

        /// <summary>
        /// Joins the numbers with a comma and a space; for example 1, 2 and 3 become "1, 2, 3", and
        /// an empty sequence gives an empty string.
        /// </summary>
        private static string InString(this IEnumerable<int> ints)
        {
            return string.Join(", ", ints);
        }

        /// <summary>
        /// The same join with a configurable separator that defaults to a bare comma: 1, 2, 3
        /// becomes "1,2,3", and sep " | " gives "1 | 2 | 3".
        /// </summary>
        private static string Str(this IEnumerable<int> ints, string sep = ",")
        {
            return string.Join(sep, ints);
        }

        /// <summary>
        /// Null elements become empty slots rather than being skipped, so 1, null, 3 gives "1,,3".
        /// </summary>
        private static string Str(this IEnumerable<int?> ints, string sep = ",")
        {
            return string.Join(sep, ints);
        }

        private static bool HasValues(this IEnumerable target)
        {
            // Only reads Current on a fresh enumerator that has never been advanced, so the result
            // does not depend on whether the sequence has elements and must not be used to test
            // for emptiness.
            return target.GetEnumerator().Current != null;
        }

        /// <summary>
        /// Eager counterpart of Batch. The whole source is read and each chunk is its own list, so
        /// chunks can be read in any order or more than once. GroupBy keeps groups in order of
        /// first appearance, so chunks stay in source order; 7 items with chunkSize 3 give lists of
        /// 3, 3 and 1.
        /// </summary>
        private static List<List<T>> ChunkBy<T>(this IEnumerable<T> source, int chunkSize)
        {
            // Index / chunkSize uses integer division, so with chunkSize 3 indices 0-2 form group
            // 0 and 3-5 form group 1; a chunkSize of zero throws DivideByZeroException when the
            // query runs.
            return source
                .Select((x, i) => new { Index = i, Value = x })
                .GroupBy(x => x.Index / chunkSize)
                .Select(x => x.Select(v => v.Value).ToList())
                .ToList();
        }

        /// <summary>
        /// Uses the same key both for ordering and for grouping, so each group is sorted by its own
        /// key and the groups appear in ascending key order.
        /// </summary>
        private static ILookup<V, T> ToLookupForGrouping<T, V>(
            this IEnumerable<T> items, Func<T, V> keySelector)
        {
            // The same function serves as order key and lookup key, so this binds to the public
            // overload taking two key selectors. Within one group every element shares the key, so
            // the stable sort leaves them in source order, and the groups themselves come out in
            // ascending key order.
            return items.ToLookupForGrouping(keySelector, keySelector);
        }

        /// <summary>
        /// With ordering off, null projections are still removed but groups keep the source order.
        /// </summary>
        private static ILookup<V, U> ToLookupForGrouping<T, U, V>(this IEnumerable<T> items, Func<T, U> selector, Func<U, V> keySelector,
            bool performOrdering = true)
        {
            // performOrdering defaults to true, so callers that omit it get the sorted,
            // null-filtered path.
            if (performOrdering)
            {
                // Passing keySelector twice, as order key and lookup key, binds to the public
                // four-type-parameter overload, which drops null projections, sorts by the key and
                // then groups.
                return items.ToLookupForGrouping(selector, keySelector, keySelector);
            }
            // ToLookup is eager, so the source is read during this call. Without sorting, groups
            // appear in the order their keys first occur in the source, and each group keeps
            // source order.
            return items.SelectNonNull(selector).ToLookup(keySelector);
        }
    }
}
