using System;
using System.Linq;
using System.Collections.Generic;

namespace BrataRen.Framework.Services.StoreSystem
{

    /// <summary>
    /// Base for store providers. Requests run one at a time through a FIFO queue, and a subclass
    /// must call OnRequestComplete once per executed request or later requests never start.
    /// </summary>
    public abstract class IStore : IProvider
    {

        #region Abstract Events

        public abstract event OnPurchaseProductHandler OnPurchaseProduct;
        #endregion

        #region Abstract Methods

        /// <summary>
        /// Null until products are fetched. didFetchProducts keys off this, so an empty array still
        /// counts as fetched.
        /// </summary>
        public virtual Product[] products { get; protected set; }

        public virtual bool canMakePurchase { get; protected set; }

        public abstract void FetchProducts(Action<bool> callback);

        public abstract void RestorePurchases(Action<bool, Product[]> callback);

        /// <summary>
        /// confirmCallback receives the purchased product. failureCallback receives a StoreError
        /// when the purchase does not go through.
        /// </summary>
        public abstract void PurchaseProductWithType(int productType, Func<Product, bool> confirmCallback, Action<StoreError> failureCallback);

        public abstract void PurchaseProductWithID(string productID, Func<Product, bool> confirmCallback, Action<StoreError> failureCallback);

        #endregion


        #region Properties

        /// <summary>
        /// Product Info is return succesfully (products exist on Google Play or Apple Store).
        /// </summary>
        public bool didFetchProducts
        {
            get { return (this.products != null); }
        }

        /// <summary>
        /// Store is processing to check product info.
        /// </summary>
        public bool isFetchingProducts
        {
            // Derived from the request type in flight, so it is true only while a QueryInventory
            // is the current request.
            get { return this._currentRequest is QueryInventory; }
        }

        ///
        /// Store is purchasing product (processing).
        ///
        public bool isPurchasingProduct
        {
            get { return this._currentRequest is Purchase; }
        }

        ///
        /// Store is restoring purchases (processing).
        ///
        public bool isRestoringPurchases
        {
            get { return false; }
        }

        protected Config config { get; private set; }

        /// Queue of requests (check product info, restore purchases and make purchase).
        protected Queue<IStoreRequest> _requestQueue = new Queue<IStoreRequest>();

        /// Managed request with store.
        protected IStoreRequest _currentRequest;
        #endregion


        #region Constructors

        public IStore(Config config)
        {
            this.config = config;
        }

        public virtual void Awake() {}
        public virtual void Start () {}
        public virtual void Destroy () {}
        #endregion


        /// <summary>
        /// Get product with type.
        /// </summary>
        /// <param name="type">Product type.</param>
        public Product? GetProductWithType(int type) {
            // Returns null before a fetch rather than searching a null array.
            if (!this.didFetchProducts) {
                return null;
            }

            // Only the first product of a type is returned.
            var productsWithType = products.Where(st => st.type == type);
            if (productsWithType.Count() == 0) {
                return null;
            }

            return productsWithType.First();
        }

        /// <summary>
        /// Get product with ID.
        /// </summary>
        /// <param name="id">Product ID.</param>
        public Product? GetProductWithID(string id) {
            if (!this.didFetchProducts) {
                return null;
            }

            var productsWithID = products.Where(st => st.id == id);
            if (productsWithID.Count() == 0) {
                return null;
            }

            return productsWithID.First();
        }

        #region Methods Native

        ///
        /// Add new request to queue and execute the first request.
        ///
        /// <param name='request'>
        /// The request to be performed.
        /// </param>
        protected void MakeRequest(IStoreRequest request)
        {
            // A new request starts at once only when nothing is in flight. Otherwise it waits for
            // OnRequestComplete.
            this._requestQueue.Enqueue(request);
            if(this._currentRequest == null)
                this.ExecutePendingRequest();
        }

        ///
        /// Execute a native API request then add callback OnRequestComplete.
        ///
        protected void ExecutePendingRequest()
        {
            // On an empty queue this does nothing and leaves _currentRequest unchanged.
            if(this._requestQueue.Count != 0)
            {
                this._currentRequest = this._requestQueue.Dequeue();
                this._currentRequest.Execute();
            }
        }

        ///
        /// Destroy the current request after it's complete and execute the next pending one.
        ///
        protected void OnRequestComplete()
        {
            // Clearing _currentRequest before dequeuing lets MakeRequest start immediately again
            // once the queue drains.
            this._currentRequest.Destroy();
            this._currentRequest = null;
            this.ExecutePendingRequest();
        }

        ///
        /// Clear request queue.
        ///
        protected void ClearQueue()
        {
            // Drops pending requests only. The request in flight keeps running.
            this._requestQueue.Clear();
        }

        #endregion
    }
}
