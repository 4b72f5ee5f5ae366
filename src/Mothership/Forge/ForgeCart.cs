using System;
using System.Collections.Generic;
using Svelto.IoC;
using Svelto.ServiceLayer;

namespace Mothership.Forge
{
    internal sealed class ForgeCart
    {
        private readonly Dictionary<uint, uint> _items = new Dictionary<uint, uint>();
        private readonly Dictionary<uint, string> _products = new Dictionary<uint, string>();

        public event Action<uint, long> ConfirmPurchaseRequested;
        public event Action ConfirmEmptyCartRequested;

        [Inject]
        internal IServiceRequestFactory requestFactory { private get; set; }

        [Inject]
        internal IAchievements cubeInfo { private get; set; }

        [Inject]
        internal EarningsClaimService robitsTracker { private get; set; }

        public long totalRobits
        {
            get
            {
                long total = 0;
                foreach (KeyValuePair<uint, uint> item in _items)
                {
                    total += GetItemCost(_products[item.Key], item.Key) * item.Value;
                }
                return total;
            }
        }

        public uint itemCount
        {
            get
            {
                uint count = 0;
                foreach (uint quantity in _items.Values)
                {
                    count += quantity;
                }
                return count;
            }
        }

        public IDictionary<uint, uint> items
        {
            get { return new Dictionary<uint, uint>(_items); }
        }

        public long GetItemCost(string productId, uint itemCode)
        {
            return cubeInfo.GetCubePrice(new CubeTypeID(itemCode));
        }

        public bool CanAddToCart(AddCubesToCartMessage message)
        {
            return cubeInfo.IsLoaded() && GetItemCost(message.productId, message.itemCode) > 0;
        }

        public void AddItemToCart(string productId, uint itemCode)
        {
            uint quantity;
            _items.TryGetValue(itemCode, out quantity);
            _items[itemCode] = quantity + 1;
            _products[itemCode] = productId;
        }

        public void RemoveItemFromCart(string productId, uint itemCode)
        {
            uint quantity;
            if (!_items.TryGetValue(itemCode, out quantity))
            {
                return;
            }
            if (quantity <= 1)
            {
                _items.Remove(itemCode);
                _products.Remove(itemCode);
            }
            else
            {
                _items[itemCode] = quantity - 1;
            }
        }

        public void RemoveAllItemsFromCart()
        {
            _items.Clear();
            _products.Clear();
        }

        public void PopulateConfirmBuilderItemsPurchaseDialog()
        {
            if (ConfirmPurchaseRequested != null)
            {
                ConfirmPurchaseRequested(itemCount, totalRobits);
            }
        }

        public void PopulateConfirmEmptyCartDialog()
        {
            if (ConfirmEmptyCartRequested != null)
            {
                ConfirmEmptyCartRequested();
            }
        }

        public void PurchaseItems(Action callback)
        {
            if (_items.Count == 0)
            {
                callback();
                return;
            }
            azx request = requestFactory.Create<azx, Dictionary<uint, uint>>(new Dictionary<uint, uint>(_items));
            request.SetAnswer(new ServiceAnswer<BalanceRecord>(delegate(BalanceRecord record)
            {
                RemoveAllItemsFromCart();
                robitsTracker.Load();
                callback();
            }, ErrorWindow.ShowServiceErrorWindow)).Execute();
        }

        public void Warning(long missingRobits)
        {
            ErrorWindow.ShowErrorWindow(new GenericErrorData(StringTableBase<StringTable>.Instance.GetString("strForgeNotEnoughRobits"), missingRobits.ToString()), null, true);
        }

        public void IsOverRobitsBalance(Action<bool> onResult)
        {
            long total = totalRobits;
            robitsTracker.Load(delegate(long balance)
            {
                onResult(total > balance);
            });
        }
    }
}
