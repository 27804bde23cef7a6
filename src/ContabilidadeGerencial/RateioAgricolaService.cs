/*
 * Builds one balanced accounting entry for each origin in a farm cost allocation, splitting the
 * origin's amount across the chosen crop fields in proportion to their area. Executa opens the
 * cost centre and field pools, sums the fields' area once, and turns each origin's amount into a
 * value per unit of area. contabiliza then posts the origin leg on the opposite side and one leg
 * per field, hands the absolute total to the adjustment step and drops zero legs. Each entry is
 * validated before it is returned.
 */
using System;
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.interfaces;
using Domain.PlanejamentoAgricola;
using Domain.service;

namespace Domain.ContabilidadeGerencial
{
    public class RateioAgricolaService : BasicService
    {
        public RateioAgricolaService(IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }

        public List<LancamentoContabilBO> Executa(RateioAgricolaDTO rateioDTO)
        {
            List<LancamentoContabilBO> lctos = new List<LancamentoContabilBO>();

            // The pools are opened before any lookup, since every Consulta below reads cost
            // centres and fields through this repository.
            repositorio.CentrosDeCustos.CriaPool();
            repositorio.Lavouras.CriaPool();

            // The area total is shared by every origin, so a missing field fails the whole run
            // before any entry is built.
            decimal areaTotal = calculaAreaTotal(rateioDTO.IdsLavouras);

            foreach (RateioAgricolaDTO.Origem origem in rateioDTO.Origens)
            {
                // The value per area is kept positive; the sign of ValorARatear alone chooses
                // debit or credit later.
                double valorUnitario = Math.Abs(calculaValorUnitario(origem.ValorARatear, areaTotal));
                LancamentoContabilBO lcto = contabiliza(rateioDTO, origem, valorUnitario);
                lcto.Valida();
                lctos.Add(lcto);
            }
            return lctos;
        }

        /// <summary>
        /// Throws on the first unknown field id, and a repeated id adds that field's area twice.
        /// </summary>
        private decimal calculaAreaTotal(IEnumerable<int> idsLavouras)
        {
            decimal areaTotal = 0.0M;
            foreach (int id in idsLavouras)
            {
                LavouraBO lavoura = repositorio.Lavouras.Consulta(id);
                if(lavoura == null)
                {
                    throw new Exception($"Lavoura {id} não encontrada!");
                }
                areaTotal += lavoura.Area;
            }
            return areaTotal;
        }

        private double calculaValorUnitario(decimal valorTotal, decimal areaTotal)
        {
            // A zero total area gives zero per unit instead of dividing by zero, so every field
            // leg comes out as zero.
            return Convert.ToDouble(areaTotal == 0 ? 0.0M : valorTotal / areaTotal);
        }

        private LancamentoContabilBO contabiliza(RateioAgricolaDTO rateioDTO, RateioAgricolaDTO.Origem origem, double valorUnitario)
        {
            LancamentoContabilBO lcto = new LancamentoContabilBO()
            {
                DataReferencia = rateioDTO.DataReferencia,
                IdEtapaDeProducao = rateioDTO.IdEtapaDeProducao,
                Historico = "Rateio",
                IdAnoAgricola = rateioDTO.IdAnoAgricola,
                IdEmpresa = origem.IdEmpresa,
                Origem = "RateioPorCapacidade",
                Valor = Math.Abs(origem.ValorARatear),
                Repositorio = repositorio
            };

            //Partida origem -> C/R/E ou D
            CentroDeCustoBO centroDeCustoOrigem = repositorio.CentrosDeCustos.Consulta(origem.IdCentroDeCusto);
            if (centroDeCustoOrigem == null)
            {
                throw new Exception($"Centro de custos {origem.IdCentroDeCusto} não encontrado!");
            }
            // A positive amount is credited to the origin and a negative one is debited as its
            // absolute value, so the origin and field sides always sit on opposite sides.
            var partida = new LancamentoContabilBO.Partida()
            {
                IdCentroDeCustos = origem.IdCentroDeCusto,
                IdUnidadeDeNegocios = centroDeCustoOrigem.IdUnidade,
                IdContaContabil = origem.IdConta,
                ValorCredito = origem.ValorARatear > 0 ? origem.ValorARatear : (decimal?)null,
                ValorDebito = origem.ValorARatear < 0 ? -origem.ValorARatear : (decimal?)null
            };
            lcto.AdicionaPartida(partida);

            foreach (int id in rateioDTO.IdsLavouras)
            {
                // Each field is looked up again here for every origin, so its area must match the
                // area that was summed.
                LavouraBO lavoura = repositorio.Lavouras.Consulta(id);
                if (lavoura == null)
                {
                    throw new Exception($"Lavoura {id} não encontrada!");
                }
                // The repository is attached before CentroDeCusto is read on the next statement.
                lavoura.Repositorio = repositorio;
                // Example: 1000 to share over fields of 30 and 70 gives 10 per unit, so the legs
                // are debits of 300.00 and 700.00; each share is rounded to cents, so the sum can
                // miss the total by a few cents.
                partida = new LancamentoContabilBO.Partida()
                {
                    IdCentroDeCustos = lavoura.IdCentroDeCusto,
                    IdUnidadeDeNegocios = lavoura.CentroDeCusto.IdUnidade,
                    IdClienteFornecedor = 0,
                    IdContaContabil = origem.IdConta,
                    ValorDebito = origem.ValorARatear > 0 ? (decimal?)Math.Round(valorUnitario * (double)lavoura.Area, 2) : (decimal?)null,
                    ValorCredito = origem.ValorARatear < 0 ? (decimal?)Math.Round(valorUnitario * (double)lavoura.Area, 2) : (decimal?)null
                };
                // For a negative amount ValorDebito is null, and null compared with 0 is still
                // "not equal", so credit legs are always added; only debits that round to 0 are
                // skipped.
                if (partida.ValorDebito != 0)
                {
                    lcto.AdicionaPartida(partida);
                }
            }

            // A zero amount takes the credit branch.
            if (origem.ValorARatear > 0)
                lcto.AjustaDebitos(lcto.Valor.Value);
            else
                lcto.AjustaCreditos(lcto.Valor.Value);

            lcto.RemovePartidasZeradas();
            return lcto;
        }
    }
}
