#!/usr/bin/env bash
# Installs from Debian what the site needs, starts PostgreSQL and makes the role of the connection
# strings in src/Web.config. Safe to run again.
set -e
packages="mono-complete mono-fastcgi-server4 nginx postgresql"
if ! dpkg -s $packages >/dev/null 2>&1; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $packages >/dev/null
fi
service postgresql start >/dev/null
runuser -u postgres -- psql -qc "DO \$\$ BEGIN CREATE ROLE caltevel LOGIN CREATEDB PASSWORD 'caltevel'; EXCEPTION WHEN duplicate_object THEN END \$\$"
