/*
 * Collects the products and advanced options from the engine, and the licences of a chosen
 * product set, which it first hands to the engine.
 */
using System.Collections.Generic;
using System.Linq;

namespace InstallerWPFUI
{
    public class ProductsCollector
    {
        ITransferToCore coreService;

        public ProductsCollector(ITransferToCore coreService)
        {
            this.coreService = coreService;
        }

        public List<DxProduct> CreateDxProducts(bool isShowList, out List<AdvancedOptionProduct> advancedOptions)
        {
            List<DxProduct> products = coreService.GetProducts(isShowList).ToList();
            bool demos, sources;
            coreService.GetDemosSourcesChecked(out demos, out sources);
            advancedOptions = DevExpressProductsSample.GetDemosSources(demos, sources);
            return products;
        }

        /// <summary>
        /// A null set means every product. Licences come in product order, once per licence name;
        /// products without one are skipped.
        /// </summary>
        public List<EulaComponent> GetEulas(ProductsSet productsSet, bool isLoggedIn)
        {
            IEnumerable<string> names;
            if (productsSet != null)
            {
                coreService.SetProducts(productsSet.Products.ToArray(), productsSet.AdvancedOptions.ToArray());
                names = productsSet.Products;
            }
            else
            {
                names = coreService.GetProductNames();
            }
            List<EulaComponent> eulas = new List<EulaComponent>();
            foreach (string name in names)
            {
                EulaComponent eula = coreService.GetEula(name, isLoggedIn);
                if (eula == null || eulas.Any(e => e.Name == eula.Name))
                    continue;
                eulas.Add(eula);
            }
            return eulas;
        }
    }
}
