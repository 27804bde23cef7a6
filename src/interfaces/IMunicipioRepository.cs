/*
 * Declares storage for MunicipioBO records, read by id, by an IBGE code string or through
 * ConsultaMunicipioSemUsarCache, which takes the same id.
 */
using Domain.Financeiro;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface IMunicipioRepository
    {
        List<MunicipioBO> ListaMunicipios();
        MunicipioBO ConsultaMunicipio(int idMunicipio);
        MunicipioBO ConsultaMunicipioPeloCodigoIbge(string codigoIbge);
        MunicipioBO ConsultaMunicipioSemUsarCache(int idMunicipio);
        void SalvaMunicipio(MunicipioBO municipio);
        void ExcluiMunicipio(int idMunicipio);
    }
}
