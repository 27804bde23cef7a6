/*
 * Spreads origin amounts across livestock destinations and builds one accounting entry per origin,
 * returning the entries without saving them. Executa loads the distinct destination cost centres,
 * sums their capacities and produced quantities, and counts destinations per location; these
 * totals and counts feed contabiliza for every origin. Depending on Metodo, each destination gets
 * a share by capacity, by production or by its own percentage. contabiliza may create and submit
 * the agricultural year on the first origin and writes its id back into the DTO, so later origins
 * reuse it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain.interfaces;

namespace Domain.ContabilidadeGerencial
{
  public class RateioPecuarioService : Domain.service.BasicService
  {
    public RateioPecuarioService(IRepositorio repositorio)
    {
      this.repositorio = repositorio;
    }

    public List<LancamentoContabilBO> Executa(DataTransfer.DTO.RateioPecuarioDTO rateio)
    {
      var lancamentos = new List<LancamentoContabilBO>();

      this.repositorio.CentrosDeCustos.CriaPool();

      var ids = rateio.Destinos.Select(d => d.IdCentroDeCusto).Distinct().ToList();
      var centrosDeCustos = this.repositorio.CentrosDeCustos.Lista(ids);
      // Ids are made distinct first, so a centre repeated across destinations does not break the
      // count; only an id the repository fails to return does.
      if (centrosDeCustos.Count != ids.Count) throw new Exception("Um ou mais centros de custos de destino não foram encontrados!");

      var capacidadeTotal = this.calculaCapacidadeTotal(centrosDeCustos);
      // Both totals are always computed but each is checked only for the method that divides by
      // it, which keeps the divisions in contabiliza away from zero.
      if (rateio.Metodo == "Capacidade" &&
          capacidadeTotal == 0M)
        throw new Exception("Não foi possível calcular a capacidade total!");

      var producaoTotal = this.calculaProducaoTotal(centrosDeCustos);
      if (rateio.Metodo == "Produção" &&
          producaoTotal == 0M)
        throw new Exception("Não foi possível calcular a produção total!");

      var contagemDeLotesPorLocalDic = this.calculaContagemDeLotesPorLocal(rateio.Destinos);

      foreach (var origem in rateio.Origens)
      {
        LancamentoContabilBO lancamento = this.contabiliza(rateio, origem, capacidadeTotal, producaoTotal, contagemDeLotesPorLocalDic);
        // A validation failure throws and aborts the whole run; entries already built are dropped,
        // though an agricultural year created earlier has already been submitted.
        lancamento.Valida();
        lancamentos.Add(lancamento);
      }

      // Entries are returned unsaved; RateioService, by contrast, saves its own.
      return lancamentos;
    }

    private decimal calculaCapacidadeTotal(IEnumerable<CentroDeCustoBO> centrosDeCustos)
    {
      try
      {
        // Centres without a capacity are ignored; any exception, such as a decimal overflow in
        // Sum, yields 0, which Executa reports as an error when "Capacidade" is chosen.
        return centrosDeCustos.Where(d => d.Capacidade.HasValue).Sum(d => d.Capacidade.Value);
      }
      catch (Exception)
      {
        return 0M;
      }
    }

    private decimal calculaProducaoTotal(IEnumerable<CentroDeCustoBO> centrosDeCustos)
    {
      try
      {
        return centrosDeCustos.Where(d => d.QuantidadeProduzida.HasValue).Sum(d => d.QuantidadeProduzida.Value);
      }
      catch (Exception)
      {
        return 0M;
      }
    }

    private Dictionary<int, int> calculaContagemDeLotesPorLocal(List<DataTransfer.DTO.RateioPecuarioDTO.DestinoDTO> destinos)
    {
      // Example: destinations at locations 7, 7 and 9 give {7: 2, 9: 1}, later used to split a
      // centre's share among lots at the same location.
      return destinos.GroupBy(d => d.IdLocal)
        .Select(grupo => new { IdLocal = grupo.Key, ContagemDeLotes = grupo.Count() })
        .ToDictionary(x => x.IdLocal, x => x.ContagemDeLotes);
    }

    private LancamentoContabilBO contabiliza(
      DataTransfer.DTO.RateioPecuarioDTO rateio,
      DataTransfer.DTO.RateioPecuarioDTO.OrigemDTO origem,
      decimal capacidadeTotal,
      decimal producaoTotal,
      Dictionary<int, int> contagemDeLotesPorLocalDic)
    {
      // Once set, rateio.IdAnoAgricola is non-zero, so only the first origin looks up or creates
      // the year.
      if (rateio.IdAnoAgricola == 0)
      {
        var anoAgricola = this.repositorio.AnosAgricolas.ConsultaOuCriaAno(rateio.DataReferencia);
        if (anoAgricola.Id == 0)
        {
          // A new year is saved and submitted immediately so it gets an id, and the cache is
          // cleared so later lookups see it.
          this.repositorio.AnosAgricolas.SalvaAno(anoAgricola);
          this.repositorio.SubmitChanges();
          this.repositorio.AnosAgricolas.LimpaCache();
        }
        rateio.IdAnoAgricola = anoAgricola.Id;
      }

      var lancamento = new LancamentoContabilBO()
      {
        DataReferencia = rateio.DataReferencia,
        Historico = "Rateio",
        IdAnoAgricola = rateio.IdAnoAgricola,
        IdEmpresa = origem.IdEmpresa,
        Origem = "Rateio",
        Valor = Math.Abs(origem.ValorARatear),
        Repositorio = this.repositorio
      };

      var centroOrigem = this.repositorio.CentrosDeCustos.Consulta(origem.IdCentroDeCusto);
      if (centroOrigem == null) throw new Exception("Centro de custos " + origem.IdCentroDeCusto + " não encontrado!");
      LancamentoContabilBO.Partida partida = new LancamentoContabilBO.Partida()
      {
        IdCentroDeCustos = origem.IdCentroDeCusto,
        IdContaContabil = origem.IdConta,
        IdUnidadeDeNegocios = centroOrigem.IdUnidade,
        ValorCredito = origem.ValorARatear > 0M ? Math.Round(origem.ValorARatear, 2) : (decimal?)null,
        ValorDebito = origem.ValorARatear < 0 ? Math.Round(Math.Abs(-origem.ValorARatear), 2) : (decimal?)null
      };
      lancamento.AdicionaPartida(partida);

      foreach (var destino in rateio.Destinos)
      {
        partida = new LancamentoContabilBO.Partida()
        {
          IdCentroDeCustos = destino.IdCentroDeCusto,
          IdContaContabil = origem.IdConta,
          IdUnidadeDeNegocios = destino.IdUnidadeDeNegocio,
          TipoDeVinculo = destino.IdLote != null ? "Lote de animais" : null,
          IdVinculo = destino.IdLote
        };

        var centroDestino = this.repositorio.CentrosDeCustos.Consulta(destino.IdCentroDeCusto);
        if (centroDestino == null) throw new Exception("Centro de custos " + destino.IdCentroDeCusto + " não encontrado!");

        // Falls back to 1 lot when the location is not in the dictionary.
        int quantidadeDeLotesNoLocal = contagemDeLotesPorLocalDic.ContainsKey(destino.IdLocal) ? contagemDeLotesPorLocalDic[destino.IdLocal] : 1;

        switch (rateio.Metodo)
        {
          case "Capacidade":
            // A skipped destination gets no partida at all, because continue bypasses
            // AdicionaPartida.
            if (!centroDestino.Capacidade.HasValue) continue;
            if (centroDestino.Capacidade == 0M) continue;

            var porcentagem = (origem.ValorARatear / capacidadeTotal);
            // Example: 1000 to share, centres A (capacity 300) and B (100) give total 400 and
            // ratio 2.5; two lots of A at one location each get 2.5 × 300 / 2 = 375, and B gets
            // 250, summing to 1000.
            partida.ValorDebito = porcentagem > 0M ? Math.Round((porcentagem * centroDestino.Capacidade.Value) / quantidadeDeLotesNoLocal, 2) : (decimal?)null;
            partida.ValorCredito = porcentagem < 0M ? Math.Round((-porcentagem * centroDestino.Capacidade.Value) / quantidadeDeLotesNoLocal, 2) : (decimal?)null;
            break;

          case "Produção":
            if (!centroDestino.QuantidadeProduzida.HasValue) continue;
            if (centroDestino.QuantidadeProduzida == 0M) continue;

            porcentagem = (origem.ValorARatear / producaoTotal);
            partida.ValorDebito = porcentagem > 0M ? Math.Round((porcentagem * centroDestino.QuantidadeProduzida.Value) / quantidadeDeLotesNoLocal, 2) : (decimal?)null;
            partida.ValorCredito = porcentagem < 0M ? Math.Round((-porcentagem * centroDestino.QuantidadeProduzida.Value) / quantidadeDeLotesNoLocal, 2) : (decimal?)null;
            break;

          // With any Metodo value other than these three, the destination partida is added with no
          // amounts set.
          case "Percentagem":
            if (destino.Percentagem == 0M) continue;

            // Example: 1000 at 30 percent debits 300.00; -1000 at 30 percent credits 300.00
            // instead.
            partida.ValorDebito = origem.ValorARatear > 0M ? Math.Round((origem.ValorARatear * destino.Percentagem) / (100M), 2) : (decimal?)null;
            partida.ValorCredito = origem.ValorARatear < 0M ? Math.Round((-origem.ValorARatear * destino.Percentagem) / (100M), 2) : (decimal?)null;
            break;
        }

        lancamento.AdicionaPartida(partida);
      }

      // Destination amounts are rounded one by one, so their sum can miss Valor by cents; the
      // total goes to the side holding them, debits for a positive amount and credits otherwise,
      // which includes an amount of zero.
      if (origem.ValorARatear > 0) lancamento.AjustaDebitos(lancamento.Valor.Value);
      else lancamento.AjustaCreditos(lancamento.Valor.Value);

      lancamento.RemovePartidasZeradas();

      return lancamento;
    }
  }
}
